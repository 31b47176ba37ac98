// Stand-in for the game engine's (Unity's) player loop: the frame, the life-cycle messages sent by
// method name (private ones included), Invoke, coroutines, end-of-frame Destroy and the
// application messages. The console Player (stubs/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
    }

    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(float due, Action action)> scheduled = new List<(float, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        static double pausedFor, pausedSince = -1;

        /// <summary>
        /// Between SendPause(true) and SendPause(false): the app gets no frames.
        /// </summary>
        public static bool paused { get { return pausedSince >= 0; } }

        /// <summary>
        /// Called at the end of each frame (sound output, tweens); set by the stand-ins.
        /// </summary>
        internal static event Action lateFrame;

        public static int frameCount { get; private set; }

        /// <summary>
        /// The objects at the top of the scene, inactive ones included.
        /// </summary>
        public static GameObject[] Roots() { return roots.ToArray(); }

        /// <summary>
        /// Runs one frame: Start and Update, due Invokes, coroutines, tweens, then the end of frame.
        /// Game time leaves out the spans the app was paused.
        /// </summary>
        public static void Frame()
        {
            float now = (float)(clock.Elapsed.TotalSeconds - pausedFor);
            // Delta is the plain real-time gap between frames with no upper bound, so a 2-second
            // stall gives deltaTime 2; Unity clamps it to Time.maximumDeltaTime, a third of a
            // second by default.
            Time.deltaTime = frameCount == 0 ? 0 : now - Time.time;
            Time.time = now;
            frameCount++;

            foreach (var b in ActiveBehaviours())
            {
                if (!b.isActiveAndEnabled || b.destroyed) continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                Call(b, "Update");
            }

            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToArray())
            {
                invokes.Remove(inv);
                if (inv.owner) Call(inv.owner, inv.method);
            }

            foreach (var co in coroutines.ToArray())
            {
                if (co.waitingOn is WaitForEndOfFrame) continue;
                if (co.waitingOn is AsyncOperation op && !op.isDone) continue;
                // A yielded Coroutine is handled like any other value and resumes the caller on
                // the next frame, whereas Unity holds the caller until that coroutine has
                // finished.
                Step(co);
            }

            foreach (var s in scheduled.Where(s => s.due <= Time.time).ToArray())
            {
                scheduled.Remove(s);
                Guard(s.action);
            }

            DG.Tweening.DOTween.Tick(Time.deltaTime);

            foreach (var co in coroutines.Where(c => c.waitingOn is WaitForEndOfFrame).ToArray())
            {
                Step(co);
            }
            if (lateFrame != null) lateFrame();
            FlushDestroy();
            Input.EndFrame();
        }

        /// <summary>
        /// Runs the action on the main loop after delay seconds (0: the next frame), as a native
        /// SDK's callback reaches the game.
        /// </summary>
        internal static void Schedule(float delay, Action action)
        {
            scheduled.Add((Time.time + delay, action));
        }

        public static void SendFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        public static void SendPause(bool pause)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (pause && !paused) pausedSince = now;
            if (!pause && paused)
            {
                pausedFor += now - pausedSince;
                pausedSince = -1;
            }
            Broadcast("OnApplicationPause", pause);
        }

        public static void Quit() { Broadcast("OnApplicationQuit"); }

        static void Broadcast(string method, params object[] args)
        {
            foreach (var b in ActiveBehaviours()) Call(b, method, args);
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var root in roots.ToArray()) CollectActive(root, list);
            return list;
        }

        static void CollectActive(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour m && m.enabled) list.Add(m);
            }
            foreach (var child in go.transform.children.ToArray()) CollectActive(child.gameObject, list);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            }
            methods[key] = m;
            return m;
        }

        /// <summary>
        /// Sends a message by name; an exception is printed and the loop goes on, as in the engine.
        /// </summary>
        internal static void Call(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name, args.Length);
            if (m == null) return;
            Guard(() => m.Invoke(c, args));
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        internal static void Activate(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Call(c, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool on)
        {
            if (on != go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (on) Activate(c);
                else Deactivate(c);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, on);
            }
        }

        internal static void ChildrenChanged(Transform t)
        {
            if (t.gameObject.activeInHierarchy) t.gameObject.SendMessage("OnTransformChildrenChanged");
        }

        internal static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = CopyTree(src, map);
            go.name = src.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
            {
                if (c is Transform) continue;
                foreach (var f in Fields(c.GetType()))
                {
                    // Only fields that hold an Object directly are pointed at the copies;
                    // references kept inside arrays or lists still point at the source's objects,
                    // whereas Unity's Instantiate remaps serialized references in those too.
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var copy)) f.SetValue(c, copy);
                }
            }
            if (parent != null) go.transform.SetParent(parent, false);
            else roots.Add(go);
            if (go.activeInHierarchy) ActivationChanged(go, true);
            return go;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            roots.Remove(go);
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            // Only local position, local scale and, for a RectTransform, sizeDelta are carried
            // over; Unity's Instantiate copies the whole transform, rotation and anchors included.
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                copy.OnCloned();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            foreach (var obj in toDestroy.ToArray())
            {
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    if (go.activeInHierarchy) ActivationChanged(go, false);
                    DestroyTree(go);
                    var parent = go.transform.parentT;
                    if (parent != null)
                    {
                        parent.children.Remove(go.transform);
                        ChildrenChanged(parent);
                    }
                    roots.Remove(go);
                }
                else if (obj is Component c)
                {
                    Deactivate(c);
                    Call(c, "OnDestroy");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else
                {
                    obj.destroyed = true;
                }
            }
            toDestroy.Clear();
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                // OnDestroy goes to every component, even one whose object was never active and so
                // never woke; Unity sends OnDestroy only to objects that were once active.
                Call(c, "OnDestroy");
                c.destroyed = true;
            }
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add((owner, method, Time.time + time));
        }

        /// <summary>
        /// Runs the routine at once up to its first yield.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.waitingOn = null;
            // On the first step, made from StartCoroutine, an inactive or destroyed owner drops
            // the coroutine without a message, where Unity logs an error that it couldn't be
            // started; on later steps this stops it as Unity does when the object is deactivated.
            if (!co.owner || !co.owner.gameObject.activeInHierarchy)
            {
                coroutines.Remove(co);
                return;
            }
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more = false;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = top.Current;
                return;
            }
            coroutines.Remove(co);
        }
    }
}
