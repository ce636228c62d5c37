// Host side of the Unity stand-in. NOT a Unity API: Unity itself is the host that runs these
// scripts, and it is not rebuilt here. This class does its part in plain .NET: it keeps the scene
// objects, calls their messages (Awake, OnEnable, Start, Update, FixedUpdate, OnGUI, OnDisable,
// OnDestroy, coroutines) as Unity does, steps frames, loads the scenes of the build list, holds the
// Resources registry, and delivers what physics and the EventSystem would deliver: trigger and
// collision messages (Touch/Untouch) and pointer events (enter, down, up, click, exit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(Collider2D a, Collider2D b)> contacts = new List<(Collider2D, Collider2D)>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static List<GameObject> pending;
        static bool assetMode;
        static int? sceneToLoad;
        static float fixedTime;

        /// <summary>Exceptions thrown by the scripts' messages; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>What GUILayout drew in the last frame.</summary>
        public static readonly List<string> GuiLabels = new List<string>();
        /// <summary>Every clip an AudioSource played: (source, clip, volume).</summary>
        public static readonly List<(AudioSource source, AudioClip clip, float volume)> Played = new List<(AudioSource, AudioClip, float)>();
        public static string ActiveScene { get; private set; }

        /// <summary>Drops every object, scene, resource and timer, as a fresh start of the program.</summary>
        public static void Reset()
        {
            // what the scripts make while they are destroyed goes too
            for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); contacts.Clear();
            resources.Clear(); scenes.Clear(); loading.Clear(); Errors.Clear(); GuiLabels.Clear(); Played.Clear();
            sceneToLoad = null; ActiveScene = null; fixedTime = 0;
            Time.timeScale = 1; Time.time = Time.unscaledTime = 0; Time.frameCount = 0;
        }

        // ---------- building scenes and assets ----------

        /// <summary>Adds a scene to the build list; build creates its objects when it loads.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        public static void AddResource(string path, Object asset) => resources[path] = asset;
        internal static Object LoadResource(string path) => resources.TryGetValue(path, out Object o) ? o : null;

        /// <summary>Builds an asset (a prefab): its objects never run, only their copies do.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            bool saved = assetMode;
            assetMode = true;
            try { return build(); }
            finally { assetMode = saved; }
        }

        /// <summary>Builds objects the way a scene file holds them: fields are set first, then
        /// every object is woken (Awake, OnEnable) as the scene loads.</summary>
        public static void Build(Action build)
        {
            List<GameObject> saved = pending;
            pending = new List<GameObject>();
            List<GameObject> built;
            try { build(); }
            finally { built = pending; pending = saved; }
            foreach (GameObject go in built) go.pending = false;
            foreach (GameObject go in built) if (go.activeInHierarchy) Activate(go);
        }

        internal static void Register(GameObject go)
        {
            if (assetMode) { go.isAsset = true; return; }
            objects.Add(go);
            if (pending != null) { go.pending = true; pending.Add(go); }
        }

        /// <summary>The objects of the loaded scenes, in the order they were made.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.ToArray().Where(o => !o.destroyed);

        // ---------- lifecycle ----------

        internal static void Added(Component c)
        {
            GameObject go = c.gameObject;
            if (go.isAsset || go.pending || !(c is Behaviour b) || !go.activeInHierarchy) return;
            Wake(b);
            if (b.enabled && !b.enableCalled && !b.destroyed) { b.enableCalled = true; Send(b, "OnEnable"); }
        }

        static void Wake(Behaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            behaviours.Add(b);
            Send(b, "Awake");
        }

        internal static void Activate(GameObject go)
        {
            if (go.isAsset || go.pending) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!(c is Behaviour b) || b.destroyed) continue;
                Wake(b);
                if (b.enabled && !b.enableCalled && go.activeInHierarchy && !b.destroyed) { b.enableCalled = true; Send(b, "OnEnable"); }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            // its colliders stop touching at once, with the Exit messages
            foreach (var (a, b) in contacts.ToArray())
                if (a.gameObject == go || b.gameObject == go) Untouch(a, b);
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Send(b, "OnDisable"); }
            foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled && !b.enableCalled) { b.enableCalled = true; Send(b, "OnEnable"); }
            else if (!b.enabled && b.enableCalled) { b.enableCalled = false; Send(b, "OnDisable"); }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
        {
            if (messages.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null) break;
            }
            return messages[(type, name, parameters)] = found;
        }

        static void Send(Behaviour b, string message, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return;
            try { m.Invoke(b, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        static void SendToLive(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && b.enableCalled && !b.destroyed) Send(b, message);
        }

        /// <summary>An object destroyed before its first frame gets no Start.</summary>
        static bool Doomed(Behaviour b) => toDestroy.Contains(b) || toDestroy.Contains(b.gameObject);

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Behaviour b in behaviours.ToArray())
                    if (!b.started && b.enableCalled && !b.destroyed && !Doomed(b)) { b.started = true; any = true; Send(b, "Start"); }
            }
        }

        // ---------- frames ----------

        /// <summary>One frame: Start for new scripts, the fixed steps that fall in it (FixedUpdate,
        /// bodies moved by velocity and gravity, OnTrigger/OnCollisionStay2D), Update, coroutines,
        /// LateUpdate, OnGUI, then destruction and scene loading at the frame's end.</summary>
        public static void Step(float seconds = 1f / 60)
        {
            Time.unscaledDeltaTime = seconds;
            Time.unscaledTime += seconds;
            RunStarts();
            fixedTime += seconds * Time.timeScale;
            // Nothing caps the catch-up here, unlike Unity's Time.maximumDeltaTime, so one long
            // Step runs every fixed step that falls in it, for example 0.5 s at a 0.02 s fixed
            // step gives 25 FixedUpdate passes.
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToLive("FixedUpdate");
                foreach (GameObject go in SceneObjects())
                    if (go.activeInHierarchy) go.GetComponent<Rigidbody2D>()?.Simulate(Time.fixedDeltaTime);
                foreach (var (a, b) in contacts.ToArray())
                {
                    if (!Live(a) || !Live(b)) Untouch(a, b);
                    else Deliver(a, b, "Stay");
                }
                RunStarts();
            }
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            SendToLive("Update");
            RunCoroutines();
            SendToLive("LateUpdate");
            GuiLabels.Clear();
            // OnGUI is sent once per frame here, whereas Unity calls it several times a frame,
            // once for each GUI event such as layout and repaint.
            SendToLive("OnGUI");
            EndOfFrame();
        }

        /// <summary>Steps frames of 1/60 s until the given seconds of real time have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames; i++) Step();
        }

        static void EndOfFrame()
        {
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation)
                {
                    loading.Remove(op);
                    LoadNow(op.sceneIndex);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                LoadNow(index);
            }
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Report(new InvalidOperationException($"Coroutine couldn't be started because the game object '{owner.name}' is inactive"));
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (routine == null || co.root == routine)) co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                // Any yielded value not matched below resumes on the next frame's coroutine pass
                // after Update; unlike Unity, this includes end-of-frame and fixed-update waits,
                // which Unity resumes at the end of the frame or after a fixed step.
                bool ready = co.waitingOn switch
                {
                    WaitForSeconds _ => Time.time >= co.resumeTime,
                    AsyncOperation op => op.isDone,
                    Coroutine other => other.done,
                    _ => Time.frameCount >= co.resumeFrame,
                };
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = top.Current;
                if (top.Current is WaitForSeconds wait) co.resumeTime = Time.time + wait.seconds;
                co.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        // ---------- destruction ----------

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || toDestroy.Contains(obj)) return;
            // A destroyed asset is silently kept here, while Unity logs an error that destroying
            // assets is not permitted.
            if (obj is GameObject go && go.isAsset) return;
            toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                RemoveComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component comp in go.components.ToArray()) RemoveComponent(comp);
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        static void RemoveComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.enableCalled) { b.enableCalled = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
                foreach (Coroutine co in coroutines) if (co.owner == b) co.done = true;
            }
            c.destroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keptOnLoad = true;
        }

        // ---------- instantiation ----------

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            List<GameObject> saved = pending;
            bool savedAsset = assetMode;
            pending = new List<GameObject>();
            assetMode = false;
            List<GameObject> built;
            GameObject copy;
            try
            {
                copy = Clone(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { built = pending; pending = saved; assetMode = savedAsset; }
            foreach (GameObject go in built) go.pending = false;
            if (copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelfFlag = source.activeSelfFlag;
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in from.children)
                Clone(child.gameObject, map).transform.SetParent(to, false);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>Unity copies serialized fields: public ones and those marked [SerializeField];
        /// the stand-in's own components copy their whole state.</summary>
        static bool Serialized(FieldInfo f)
        {
#pragma warning disable SYSLIB0050 // [NonSerialized] is how the stand-in marks its runtime state
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
#pragma warning restore SYSLIB0050
            return f.DeclaringType.Assembly == typeof(Host).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (t.Assembly != typeof(object).Assembly && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false)))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Such values, a Dictionary among them, end up shared by reference between original
            // and copy; Unity does not serialize them, so its copy keeps the field's default
            // value.
            return value;
        }

        // ---------- scenes ----------

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static void RequestLoad(int index) => sceneToLoad = index;
        internal static AsyncOperation LoadAsync(int index)
        {
            var op = new AsyncOperation { sceneIndex = index };
            loading.Add(op);
            return op;
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            contacts.RemoveAll(c => !Live(c.a) || !Live(c.b));
            ActiveScene = scenes[index].name;
            Build(scenes[index].build);
        }

        // ---------- physics messages ----------

        static bool Live(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy;

        /// <summary>Two colliders start touching: OnTriggerEnter2D when either is a trigger, else
        /// OnCollisionEnter2D, sent to both objects. Until Untouch, each fixed step sends Stay.</summary>
        public static void Touch(Collider2D a, Collider2D b)
        {
            // Unlike Unity's physics, no shapes or positions are tested: colliders touch only
            // after this call and stop only through Untouch or when one of them is no longer live.
            contacts.Add((a, b));
            Deliver(a, b, "Enter");
        }

        /// <summary>The two colliders stop touching: the Exit messages.</summary>
        public static void Untouch(Collider2D a, Collider2D b)
        {
            if (contacts.Remove((a, b)) || contacts.Remove((b, a))) Deliver(a, b, "Exit");
        }

        public static bool Touching(Collider2D a, Collider2D b) => contacts.Contains((a, b)) || contacts.Contains((b, a));

        static void Deliver(Collider2D a, Collider2D b, string phase)
        {
            // Unlike Unity, neither collider needs a Rigidbody2D for these messages to be sent.
            bool trigger = a.isTrigger || b.isTrigger;
            DeliverTo(a, b, phase, trigger);
            DeliverTo(b, a, phase, trigger);
        }

        static void DeliverTo(Collider2D self, Collider2D other, string phase, bool trigger)
        {
            if (!self || !self.gameObject.activeInHierarchy) return;
            Rigidbody2D body = self.GetComponent<Rigidbody2D>();
            if (!trigger && body != null) body.Contact(phase);
            object arg = trigger ? (object)other : new Collision2D(other, self);
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is Behaviour behaviour && behaviour.awoken && !behaviour.destroyed) Send(behaviour, message, arg);
        }

        // ---------- pointer events ----------

        public static void PointerEnter(GameObject go) => Pointer<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e));
        public static void PointerDown(GameObject go) => Pointer<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));
        public static void PointerUp(GameObject go) => Pointer<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e));
        public static void PointerClick(GameObject go) => Pointer<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));
        public static void PointerExit(GameObject go) => Pointer<IPointerExitHandler>(go, (h, e) => h.OnPointerExit(e));

        /// <summary>A finger on and off: enter, down, up, click, exit.</summary>
        public static void Tap(GameObject go) { Hold(go); Release(go); }
        /// <summary>A finger pressed and kept there: enter, down.</summary>
        public static void Hold(GameObject go) { PointerEnter(go); PointerDown(go); }
        /// <summary>The finger lifted: up, click, exit.</summary>
        public static void Release(GameObject go) { PointerUp(go); PointerClick(go); PointerExit(go); }

        /// <summary>The event goes to the first object, from the one hit up through its parents,
        /// that has a handler for it, as the EventSystem does.</summary>
        static void Pointer<T>(GameObject go, Action<T, PointerEventData> call)
        {
            if (!go.activeInHierarchy) return;
            var data = new PointerEventData { pointerPress = go };
            // All five pointer events stop at the first object with a handler; Unity's EventSystem
            // instead sends enter and exit to each object up the hierarchy, and sends a click only
            // when press and release hit the same object.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.components.OfType<T>()
                    .Where(h => h is Behaviour b && b.enabled && b.awoken && !b.destroyed).ToArray();
                if (handlers.Length == 0) continue;
                foreach (T h in handlers)
                {
                    try { call(h, data); }
                    catch (Exception e) { Report(e); }
                }
                return;
            }
        }
    }
}
