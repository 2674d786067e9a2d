// The engine's stand-in (not Unity API): the host's part - loading a scene, running frames, the
// mouse, IMGUI presses, scene-file fields, the web page, starting afresh and printing the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every line logged since the last Reset.
        /// </summary>
        public static List<string> Logs { get { return Debug.Lines; } }

        /// <summary>
        /// The web page's stand-in, handed every Application.ExternalCall.
        /// </summary>
        public static Action<string, object[]> Page { get { return Application.Page; } set { Application.Page = value; } }

        /// <summary>
        /// Starts afresh: no objects, assets loaded anew, clock at zero, preferences read again.
        /// </summary>
        public static void Reset()
        {
            Player.Reset();
            foreach (Object asset in Resources.Loaded.Values)
                asset.destroyed = true;
            Resources.Loaded.Clear();
            PlayerPrefs.Reload();
            Debug.Lines = new List<string>();
            Input.mousePosition = Vector3.zero;
            AudioListener.volume = 1;
            Page = null;
        }

        /// <summary>
        /// Builds a scene beside those loaded before: objects made by build wake together once it
        /// returns, as a loaded scene's do; the others' have woken already.
        /// </summary>
        public static void Load(Action build)
        {
            List<Transform> loaded = Player.Roots.ToList();
            Player.Loading = true;
            try
            {
                build();
            }
            finally
            {
                Player.Loading = false;
            }
            foreach (Transform root in Player.Roots.Except(loaded).ToList())
                Player.Activate(root.gameObject);
        }

        public static void Frame() { Player.Frame(); }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Player.FrameTime); i > 0; i--)
                Player.Frame();
        }

        /// <summary>
        /// Answers from outside (the page) arrive at the start of the next frame.
        /// </summary>
        public static void Later(Action action) { Player.Later.Add(action); }

        public static void SetMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
        public static void PressGui(string label) { Player.GuiPressed = label; }

        /// <summary>
        /// Sets a serialized field by name, private ones and base classes' too, as a scene file would.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Player.All);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Active objects, depth first in hierarchy order.
        /// </summary>
        public static IEnumerable<GameObject> Objects() { return Player.ActiveObjects().ToList(); }

        static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
        }

        /// <summary>
        /// One line per active object: its path and what it shows.
        /// </summary>
        public static string Show()
        {
            StringBuilder s = new StringBuilder();
            foreach (GameObject go in Objects())
            {
                s.Append(PathOf(go));
                foreach (Component c in go.components)
                {
                    switch (c)
                    {
                        case Text t: s.Append(" | Text \"" + t.text.Replace("\n", "\\n") + "\""); break;
                        case InputField i: s.Append(" | InputField \"" + i.text + "\""); break;
                        case Image i when i.sprite != null: s.Append(" | Image " + i.sprite); break;
                        case RawImage r: s.Append(" | RawImage " + (r.texture?.name ?? "none") + " alpha " + F(r.canvasRenderer.GetAlpha())); break;
                        case CanvasGroup g: s.Append(" | CanvasGroup alpha " + F(g.alpha)); break;
                        case Button b when !b.interactable: s.Append(" | Button not interactable"); break;
                        case SpriteRenderer r: s.Append(" | SpriteRenderer " + (r.sprite?.name ?? "none")); break;
                        case Renderer r: s.Append(" | Renderer [" + string.Join(", ", r.materials.Select(m => m + (m?.mainTexture == null ? "" : " " + m.mainTexture))) + "]"); break;
                    }
                }
                s.AppendLine();
            }
            return s.ToString();
        }

        static string F(float value) { return Math.Clamp(value, 0, 1).ToString("0.00", CultureInfo.InvariantCulture); }
    }
}
