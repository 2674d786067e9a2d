// The engine's stand-in (not Unity): the player loop - messages by name, activation, coroutines,
// fixed frames, Destroy at the frame's end, and Instantiate with references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    internal static class Player
    {
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        /// <summary>
        /// Each frame moves the clock on by exactly one sixtieth of a second in this stub, unlike
        /// Unity, where frame time varies from frame to frame.
        /// </summary>
        internal const float FrameTime = 1f / 60;
        internal static List<Transform> Roots = new List<Transform>();
        internal static List<Object> ToDestroy = new List<Object>();
        internal static List<Behaviour> ToStart = new List<Behaviour>();
        internal static List<Coroutine> Routines = new List<Coroutine>();
        internal static List<Action> Later = new List<Action>();
        internal static bool Loading;
        internal static double Now;
        internal static int FrameCount;
        internal static string GuiPressed, GuiPressing;
        static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject g in Roots.SelectMany(t => Tree(t.gameObject, false)).ToList())
            {
                MarkDestroyed(g);
            }
            Roots = new List<Transform>();
            ToDestroy = new List<Object>();
            ToStart = new List<Behaviour>();
            Routines = new List<Coroutine>();
            Later = new List<Action>();
            Now = 0;
            FrameCount = 0;
            GuiPressed = GuiPressing = null;
        }

        /// <summary>
        /// The object and its descendants, depth first in sibling order; activeOnly skips inactive branches.
        /// </summary>
        internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            if (activeOnly && !go.activeInHierarchy)
                yield break;
            yield return go;
            foreach (Transform t in go.transform.children.ToArray())
            {
                foreach (GameObject g in Tree(t.gameObject, activeOnly))
                    yield return g;
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return Roots.ToArray().SelectMany(t => Tree(t.gameObject, true));
        }

        static IEnumerable<Type> Chain(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                yield return t;
        }

        /// <summary>
        /// Calls a method by name on the most derived class, private ones too, with the value when it takes one.
        /// </summary>
        internal static object Call(object target, string method, object value = null)
        {
            (Type, string) key = (target.GetType(), method);
            if (!Methods.TryGetValue(key, out MethodInfo m))
                Methods[key] = m = Chain(key.Item1, null).SelectMany(t => t.GetMethods(All)).FirstOrDefault(x => x.Name == method);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                ToStart.Add(b);
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
                Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.onEnabled)
                return;
            b.onEnabled = true;
            Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnabled)
                return;
            b.onEnabled = false;
            Call(b, "OnDisable");
        }

        internal static void Changed(GameObject go, bool was)
        {
            if (Loading || was == go.activeInHierarchy)
                return;
            if (was)
            {
                foreach (GameObject g in Tree(go, false).Where(g => g.active).ToList())
                {
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    {
                        Disable(b);
                        StopRoutines(b, null);
                    }
                }
            }
            else
            {
                Activate(go);
            }
        }

        /// <summary>
        /// Awake and OnEnable for each behaviour of an object that has become active, then its children.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                Wake(b);
            }
            foreach (Transform t in go.transform.children.ToList())
            {
                Activate(t.gameObject);
            }
        }

        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            return Chain(type, typeof(Behaviour)).SelectMany(t => t.GetFields(All)).Where(Serialized);
        }

        /// <summary>
        /// Leaves serialized fields as Unity's deserializer does: strings "", lists and arrays empty,
        /// serializable classes a new instance.
        /// </summary>
        internal static void InitSerialized(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || t.IsValueType || typeof(Object).IsAssignableFrom(t) || depth > 6)
                    continue;
                object value = null;
                if (t == typeof(string))
                    value = string.Empty;
                else if (t.IsArray)
                    value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsDefined(typeof(SerializableAttribute)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    InitSerialized(value = Activator.CreateInstance(t), depth + 1);
                f.SetValue(target, value);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            Routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopRoutines(Behaviour owner, string name)
        {
            foreach (Coroutine c in Routines.Where(c => c.owner == owner && (name == null || c.name == name)))
            {
                c.done = true;
            }
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogError(e);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = FrameCount;
            if (c.wait is WaitForSeconds w)
                c.until = Now + w.seconds - 1e-6;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _:
                    return Now >= c.until;
                case WaitForEndOfFrame _:
                    return false;
                case Coroutine inner:
                    return inner.done;
                case WWW w:
                    w.Wait();
                    return true;
                default:
                    return FrameCount > c.frame;
            }
        }

        /// <summary>
        /// One fixed frame: the page's answers, Start, coroutines, OnGUI, end of frame, then Destroy.
        /// </summary>
        internal static void Frame()
        {
            // No FixedUpdate, Update or LateUpdate is sent in this stub, unlike Unity, which calls
            // them on enabled behaviours every frame.
            FrameCount++;
            Now += FrameTime;
            List<Action> later = Later;
            Later = new List<Action>();
            later.ForEach(a => a());
            foreach (Behaviour b in ToStart.ToList())
            {
                if (b.destroyed || b.started)
                    ToStart.Remove(b);
                else if (b.isActiveAndEnabled)
                {
                    ToStart.Remove(b);
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (Coroutine c in Routines.ToList())
            {
                if (!c.done && Ready(c))
                    Advance(c);
            }
            GuiPressing = GuiPressed;
            GuiPressed = null;
            // OnGUI runs once per frame for each enabled behaviour in this stub, unlike Unity,
            // which calls it for several events each frame, at least layout and repaint.
            foreach (MonoBehaviour mb in ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
            {
                Call(mb, "OnGUI");
            }
            GuiPressing = null;
            foreach (Coroutine c in Routines.Where(c => !c.done && c.wait is WaitForEndOfFrame).ToList())
            {
                Advance(c);
            }
            List<Object> destroy = ToDestroy;
            ToDestroy = new List<Object>();
            foreach (GameObject go in destroy.OfType<GameObject>().Where(g => g != null))
            {
                go.SetActive(false);
                foreach (GameObject g in Tree(go, false).ToList())
                {
                    foreach (Behaviour b in g.components.OfType<Behaviour>().Where(b => b.awoken))
                    {
                        Call(b, "OnDestroy");
                    }
                }
                (go.transform.parent == null ? Roots : go.transform.parent.children).Remove(go.transform);
                foreach (GameObject g in Tree(go, false).ToList())
                {
                    MarkDestroyed(g);
                }
            }
            Routines.RemoveAll(c => c.done);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            Routines.Where(c => c.owner.gameObject == g).ToList().ForEach(c => c.done = true);
        }

        /// <summary>
        /// Clones the object with its children and components; references inside the original point
        /// at the clone's counterparts. The clone wakes when it is active.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                {
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                }
            }
            copy.active = source.active;
            Activate(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.active = parent != null && source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.position = source.transform.position;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform sr && go.transform is RectTransform gr)
            {
                gr.anchoredPosition = sr.anchoredPosition;
                gr.pivot = sr.pivot;
            }
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(n);
                map[c] = n;
                if (c is Behaviour b)
                    ((Behaviour)n).enabled = b.enabled;
            }
            foreach (Transform t in source.transform.children)
            {
                Copy(t.gameObject, go.transform, map);
            }
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case UnityEventBase e:
                    return e.CloneWith(target => Remap(target, map));
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    Array copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                // Lists, arrays of plain values and serializable class instances are handed to the
                // clone as the same instance, and references inside them are not remapped, unlike
                // Unity, which gives the clone its own copy of serialized data.
                default:
                    return value;
            }
        }
    }
}
