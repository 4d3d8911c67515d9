// Plain stand-in for the Unity engine: the host's part. This is the one place for the calls only the
// engine makes: building and loading scenes, registering Resources assets, running frames (Start,
// FixedUpdate, physics, Update, Invoke, coroutines, LateUpdate, the Photon service's sends, destroys,
// end of frame), feeding input as a player gives it and what the Photon service delivers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string ProductName = "";

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int building;
        static object sceneToLoad;
        public static string SceneName { get; private set; } = "";
        public static int SceneIndex { get; private set; } = -1;

        public static void Reset()
        {
            foreach (var g in roots.ToList()) Kill(g);
            roots.Clear(); pendingDestroys.Clear(); coroutines.Clear(); invokes.Clear(); assets.Clear(); scenes.Clear();
            Log.Clear(); Errors.Clear();
            sceneToLoad = null; SceneName = ""; SceneIndex = -1; building = 0;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            // A fixed seed makes each reset replay the same random numbers; Unity seeds its
            // generator differently on each start.
            Random.InitState(1);
            PhotonNetwork.Reset();
        }

        public static void Build(Action build)
        {
            // Awake and OnEnable are held back until the outermost Build returns and are then sent
            // root by root; Unity sends them as each object or component is created.
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) foreach (var g in roots.ToList()) Wake(g);
        }

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject g)
            {
                roots.Remove(g);
                g.asset = true;
            }
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[path] = asset;
        }

        public static void RegisterScene(int index, string name, Action build) => scenes[name] = (index, build);

        public static void LoadScene(int index) { sceneToLoad = index; LoadPending(); }
        internal static void RequestLoad(object scene) => sceneToLoad = scene;

        static void LoadPending()
        {
            var want = sceneToLoad;
            sceneToLoad = null;
            // A name or index with no registered scene still clears the scene and takes that name
            // with nothing built; Unity logs an error and keeps the current scene.
            var entry = scenes.FirstOrDefault(s => want is int i ? s.Value.index == i : s.Key == (string)want);
            foreach (var g in roots.ToList()) DestroyNow(g);
            Physics.Reset();
            Time.timeSinceLevelLoad = 0;
            SceneName = entry.Key ?? want.ToString();
            SceneIndex = entry.Key == null ? (want is int n ? n : -1) : entry.Value.index;
            Debug.Log("Scene loaded: " + SceneName);
            if (entry.Value.build != null) Build(entry.Value.build);
        }

        // Input as a player gives it: each call takes effect during the next frame.
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);
        public static void MouseDown(Vector3 screenPos, int button = 0) => Input.pending.Add((button, true, screenPos));
        public static void MouseUp(Vector3 screenPos, int button = 0) => Input.pending.Add((button, false, screenPos));

        public static void PointerDown(GameObject target) => ToHandlers<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e));
        public static void PointerUp(GameObject target) => ToHandlers<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e));
        public static void Drag(GameObject tile, GameObject dropTarget)
        {
            ToHandlers<IBeginDragHandler>(tile, (h, e) => h.OnBeginDrag(e));
            ToHandlers<IDragHandler>(tile, (h, e) => h.OnDrag(e));
            if (dropTarget != null) ToHandlers<IDropHandler>(dropTarget, (h, e) => h.OnDrop(e));
            if (tile != null) ToHandlers<IEndDragHandler>(tile, (h, e) => h.OnEndDrag(e));
        }

        // The Photon service handing the owner's client another player's ownership request.
        public static void OwnershipRequest(PhotonView view, PhotonPlayer requester) => PhotonNetwork.DeliverOwnershipRequest(view, requester);

        // The Photon service handing this client what another player's client wrote for its view.
        public static void Deliver(PhotonView view, object[] data) => PhotonNetwork.Deliver(view, data);

        static void ToHandlers<T>(GameObject target, Action<T, PointerEventData> call)
        {
            // pointerDrag stays null even during drags, where Unity's input module sets it to the
            // dragged object.
            var e = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            // Only the target's own components get the event; Unity's input module passes it up
            // the hierarchy to the nearest object with a handler.
            foreach (var h in target.GetComponents<T>()) Guard(() => call(h, e));
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt) Frame(dt);
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 0.02f)
        {
            for (float t = 0; t < maxSeconds; t += dt)
            {
                if (done()) return true;
                Frame(dt);
            }
            return done();
        }

        public static void Frame(float dt = 0.02f)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.timeSinceLevelLoad += dt;
            Time.frameCount++;
            Input.BeginFrame();

            foreach (var b in Behaviours())
                if (!b.started && b.awoken && b.isActiveAndEnabled && InScene(b.gameObject))
                {
                    b.started = true;
                    if (FindMethod(b.GetType(), "Start", 0) is MethodInfo m && m.ReturnType == typeof(IEnumerator))
                        b.StartCoroutine("Start");
                    else Send(b, "Start");
                }
            // FixedUpdate and the physics step run exactly once per frame with the frame's dt;
            // Unity runs them zero or more times per frame at fixedDeltaTime.
            Each("FixedUpdate");
            Physics.Step(dt);
            Each("Update");
            foreach (var agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) agent.Step(dt);
            RunInvokes();
            ResumeCoroutines(false);
            Each("LateUpdate");
            PhotonNetwork.RunViewUpdate();
            foreach (var d in pendingDestroys.Where(d => d.at <= Time.time + 1e-4f).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (sceneToLoad != null) LoadPending();
            ResumeCoroutines(true);
            Input.EndFrame();
        }

        static List<MonoBehaviour> Behaviours() =>
            SceneObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static void Each(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled && InScene(b.gameObject)) Send(b, message);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                while (invokes.Contains(i) && i.at <= Time.time + 1e-4f)
                {
                    if (i.owner.destroyed) { invokes.Remove(i); break; }
                    if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                    Send(i.owner, i.method);
                    if (i.rate <= 0) break;
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.running = true;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            c.running = false;
            if (!more || c.stopped) { c.done = true; coroutines.Remove(c); return; }
            c.waitingOn = c.routine.Current;
            c.yieldedFrame = Time.frameCount;
            if (c.waitingOn is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            if (c.waitingOn is IEnumerator inner && !(inner is CustomYieldInstruction)) c.waitingOn = StartRoutine(c.owner, inner, null);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.stopped || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if ((c.waitingOn is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready;
                try
                {
                    ready = c.waitingOn switch
                    {
                        WaitForEndOfFrame _ => true,
                        WaitForSeconds _ => Time.time + 1e-4f >= c.resumeAt && Time.frameCount > c.yieldedFrame,
                        CustomYieldInstruction y => !y.keepWaiting,
                        Coroutine inner => inner.done,
                        _ => Time.frameCount > c.yieldedFrame,
                    };
                }
                catch (Exception e) { Report(e); c.done = true; coroutines.Remove(c); continue; }
                if (ready) Step(c);
            }
        }

        internal static bool InScene(GameObject g)
        {
            var r = g.transform.root.gameObject;
            return !r.asset && !r.destroyed;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            var all = new List<GameObject>();
            void Walk(Transform t) { all.Add(t.gameObject); foreach (var c in t.children) Walk(c); }
            foreach (var r in roots.ToList()) if (!r.asset && !r.destroyed) Walk(r.transform);
            return all;
        }

        // The active objects of a hierarchy, in hierarchy order.
        internal static List<GameObject> ActiveSet(GameObject g)
        {
            var set = new List<GameObject>();
            void Walk(Transform t) { if (t.gameObject.activeInHierarchy) set.Add(t.gameObject); foreach (var c in t.children) Walk(c); }
            Walk(g.transform);
            return set;
        }

        // Sends OnEnable (after Awake, the first time) or OnDisable to what changed activity, and ends
        // the coroutines of objects that went inactive.
        internal static void ActivationChanged(GameObject g, List<GameObject> before)
        {
            if (building > 0 || !InScene(g)) return;
            var after = ActiveSet(g);
            foreach (var x in after.Where(x => !before.Contains(x)).ToList())
                foreach (var c in x.components.ToList()) WakeComponent(c);
            foreach (var x in before.Where(x => !after.Contains(x)).ToList())
                foreach (var b in x.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.awoken && b.enabledField) Send(b, "OnDisable");
                    foreach (var c in coroutines.Where(c => c.owner == (object)b)) c.stopped = true;
                }
        }

        internal static void Wake(GameObject g)
        {
            if (!InScene(g) || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) if (c is Behaviour b && !b.awoken) WakeComponent(c);
            foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledField && !b.destroyed) Send(b, "OnEnable");
        }

        /// <summary>
        /// Destroyed scripts get no OnDestroy message here; Unity sends it to each destroyed script
        /// that has had Awake.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy && InScene(g))
                    foreach (var b in g.GetComponentsInTree().OfType<MonoBehaviour>())
                        if (b.awoken && b.enabledField) Send(b, "OnDisable");
                var parent = g.transform.parent;
                if (parent is null) roots.Remove(g); else parent.children.Remove(g.transform);
                Kill(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b.awoken && b.enabledField && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                EndScripts(c);
            }
            else obj.destroyed = true;
        }

        static IEnumerable<Component> GetComponentsInTree(this GameObject g) =>
            g.components.Concat(g.transform.children.SelectMany(t => t.gameObject.GetComponentsInTree())).ToList();

        static void Kill(GameObject g)
        {
            foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
            foreach (var c in g.components) { c.destroyed = true; EndScripts(c); }
            g.destroyed = true;
        }

        static void EndScripts(Component c)
        {
            foreach (var r in coroutines.Where(r => r.owner == (object)c)) r.stopped = true;
            invokes.RemoveAll(i => i.owner == (object)c);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        // Calls a message or a method named in a string on one script, as the engine does; an
        // exception is logged and the loop goes on.
        internal static void Send(Behaviour target, string method, params object[] args)
        {
            var m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return;
            try { m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void SendToObject(GameObject g, string method, params object[] args)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Send(b, method, args);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Log.Add(e.ToString());
        }
    }
}
