// Stand-in for the game engine (Unity) object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, with the engine's life-cycle messages sent by name.
// Not the engine: only the members the game's scripts call, run by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// Gives the short type name, as "Player (GameObject)"; Unity prints the full name with its
        /// namespace, as "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        /// <summary>
        /// A GameObject or a component's GameObject is copied with its whole hierarchy; any other
        /// object (sprite, text asset) is copied shallowly.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
            {
                return (T)(Object)PlayerLoop.Clone(go, parent, new Dictionary<Object, Object>());
            }
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                PlayerLoop.Clone(c.gameObject, parent, map);
                return (T)map[c];
            }
            Object copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }

        public static void Destroy(Object obj) { PlayerLoop.Destroy(obj); }

        /// <summary>
        /// Does nothing here; in Unity it keeps the object's root from being destroyed when a new
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, false) { }

        /// <summary>
        /// rect gives the object a RectTransform, as UI objects have.
        /// </summary>
        public GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) PlayerLoop.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) PlayerLoop.Activate(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, list, includeInactive);
        }

        /// <summary>
        /// Finds an active object by name, or by path from a root object.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var root in PlayerLoop.roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    int i = name.IndexOf('/');
                    if (root.name != name.Substring(0, i)) continue;
                    var t = root.transform.Find(name.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                var found = FindIn(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (var child in go.transform.children)
            {
                var found = FindIn(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        /// <summary>
        /// Calls the method of that name on every component of this object that has one.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
            {
                if (value == null) PlayerLoop.Call(c, methodName);
                else PlayerLoop.Call(c, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        /// <summary>
        /// Resets a copied component's per-instance state; listeners added at run time are not copied.
        /// </summary>
        internal virtual void OnCloned()
        {
            awoken = false;
            enabledCalled = false;
            started = false;
            foreach (var f in PlayerLoop.Fields(GetType()))
            {
                if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(this, Activator.CreateInstance(f.FieldType));
                }
            }
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value) PlayerLoop.Activate(this);
                    else PlayerLoop.Deactivate(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time); }

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value); } }

        /// <summary>
        /// World position is the parent's position plus the local position (scale is left out).
        /// </summary>
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var step in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == step);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            var old = parentT;
            if (old != null) old.children.Remove(this);
            else PlayerLoop.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this);
            else PlayerLoop.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (old != null) PlayerLoop.ChildrenChanged(old);
            if (p != null) PlayerLoop.ChildrenChanged(p);
            if (was != gameObject.activeInHierarchy) PlayerLoop.ActivationChanged(gameObject, !was);
        }

        public void SetAsFirstSibling()
        {
            // A root object keeps its place here; in Unity the call moves it first among the
            // scene's root objects.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(0, this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Here the anchored position is just the x and y of localPosition. In Unity it is
            // measured from the anchors' reference point, so it equals the local position only in
            // some layouts.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
