// The engine's stand-in (not Unity): objects, components and the hierarchy, with only the members
// that the project calls. Messages, activation and cloning run through Player (PlayerLoop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other is null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Player.Clone(original); }
        /// <summary>
        /// Only game objects queued here are removed at the frame's end in this stub, so a
        /// component passed here is never destroyed, unlike Unity, which removes that component
        /// from its object.
        /// </summary>
        public static void Destroy(Object obj) { Player.ToDestroy.Add(obj); }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the object alive when a new scene
        /// replaces the loaded ones.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// The first component of type T on an active object, in hierarchy order.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return Player.ActiveObjects().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            Player.Roots.Add(transform);
            foreach (Type t in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(t);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            Player.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Adds the required components first; an active object wakes the new one at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type);
            Player.InitSerialized(c, 0);
            Attach(c);
            if (activeInHierarchy && !Player.Loading && c is Behaviour b)
                Player.Wake(b);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponentInChildren<T>()
        {
            return Player.Tree(this, true).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// In this stub, a method name that no behaviour defines is passed over silently, unlike
        /// Unity, whose default SendMessage options log an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                Player.Call(mb, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal bool awoken, onEnabled, started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (!awoken || !gameObject.activeInHierarchy)
                    return;
                if (value) Player.Enable(this); else Player.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return Player.StartRoutine(this, Player.Call(this, methodName, value) as IEnumerator, methodName);
        }

        public void StopCoroutine(string methodName) { Player.StopRoutines(this, methodName); }
        public void StopAllCoroutines() { Player.StopRoutines(this, null); }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_Parent;
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        List<Transform> Siblings { get { return m_Parent == null ? Player.Roots : m_Parent.children; } }

        /// <summary>
        /// worldPositionStays is ignored in this stub, and position is stored on each transform
        /// without following the parent, unlike Unity, where a child's world position moves with
        /// its parent.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Siblings.Remove(this);
            m_Parent = p;
            Siblings.Add(this);
            Player.Changed(gameObject, was);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings;
            s.Remove(this);
            s.Insert(Math.Clamp(index, 0, s.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }
}
