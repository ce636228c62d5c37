// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour with coroutines. The lifecycle itself is run by StandIn.Host (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : _name;
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        /// <summary>Destroyed objects compare equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => _name ?? GetType().Name;

        public static void Destroy(Object obj) => Host.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => Host.KeepOnLoad(target);
        public static T Instantiate<T>(T original) where T : Object => (T)Host.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Instantiate(original, parent);
        /// <summary>
        /// This stub ignores instantiateInWorldSpace, so true and false both act like the
        /// two-argument overload. In Unity, that overload equals false, while true keeps the
        /// original's world position.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Host.Instantiate(original, parent);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool keptOnLoad;
        internal bool pending;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfFlag = value;
            if (isAsset) return;
            if (!wasActive && activeInHierarchy) Host.Activate(this);
            else if (wasActive && !activeInHierarchy) Host.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => (T)(object)Collect(typeof(T), false, true).Find(_ => true);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Collect(typeof(T), includeInactive, false).ConvertAll(c => (T)(object)c).ToArray();

        List<Component> Collect(Type type, bool includeInactive, bool firstOnly)
        {
            var found = new List<Component>();
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0 && !(firstOnly && found.Count > 0))
            {
                GameObject go = stack.Pop();
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
                for (int i = go.transform.childCount - 1; i >= 0; i--) stack.Push(go.transform.GetChild(i).gameObject);
            }
            return found;
        }

        /// <summary>Finds an active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                while (i >= 0 && t.parent != null && t.parent.name == parts[i]) { t = t.parent; i--; }
                if (i < 0) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken, started, enableCalled;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (awoken && gameObject.activeInHierarchy) Host.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var method = Host.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutine(this, routine);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal int sceneIndex;
    }
}
