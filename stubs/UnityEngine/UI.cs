// The engine's stand-in (not Unity): the UI components, events and pointer handlers, with only the
// members the project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // The ignoreTimeScale argument is ignored and each step uses Time.deltaTime; Unity
            // uses unscaled time when it is true and stops an earlier fade first.
            StartCoroutine(Fade(canvasRenderer.GetAlpha(), alpha, duration));
        }

        IEnumerator Fade(float from, float to, float duration)
        {
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                canvasRenderer.SetAlpha(from + (to - from) * t / duration);
                yield return null;
            }
            canvasRenderer.SetAlpha(to);
        }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = string.Empty;
        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// A button that is not interactable, or not active and enabled, ignores the click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // The pointer data is ignored here, so a click from any mouse button counts; Unity's
            // Button reacts only to the left button.
            if (interactable && isActiveAndEnabled)
                onClick.Invoke();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        /// <summary>
        /// A copy whose listeners' targets are mapped, as Instantiate does.
        /// </summary>
        internal UnityEventBase CloneWith(Func<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            // Listeners added at run time are carried into the copy too, while Unity's Instantiate
            // keeps only persistent listeners.
            copy.calls = calls.Select(d => d.Target is Object o && map(o) != (object)o ? Delegate.CreateDelegate(d.GetType(), map(o), d.Method) : d).ToList();
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceAnchor { }
}

namespace TMPro
{
    internal static class NamespaceAnchor { }
}
