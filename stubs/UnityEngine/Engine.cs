// Stand-in for the Unity player loop: the live objects, the frame (Start/Update/coroutines/LateUpdate/Destroy),
// scene loading and the placeholders that stand for the scene and prefab assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    /// The engine's part: load a scene with <see cref="LoadScene"/>, then call <see cref="Frame"/> (or <see cref="Run"/>).
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int suspend;
        static bool inFrame;
        static string pendingLevel;
        static AsyncOperation pendingOp;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastTick;
        static float fixedAccum;

        // HttpHelper blocks a pool thread for each request; with frames faster than real time the pool's slow
        // growth would hold requests back for seconds, so the player sets its floor once, as it starts.
        static Engine() { System.Threading.ThreadPool.SetMinThreads(64, 64); }

        /// Seconds one frame lasts; 0 or less makes frames last the real time between calls.
        /// With a fixed step each frame first waits for the WWW requests in flight, so a run does not depend on network speed.
        public static float FixedStep { get; } = 1f / 30f;

        /// The objects with no parent, in creation order.
        public static GameObject[] Roots { get { return objects.FindAll(g => !g.destroyed && g.transform.parentField == null).ToArray(); } }

        /// Loads scene <paramref name="name"/> now (as Application.LoadLevel does outside a frame).
        public static void LoadScene(string name) { DoLoad(name); }

        /// Destroys every object (DontDestroyOnLoad ones too) and drops coroutines and queued work: a fresh player.
        public static void Reset()
        {
            foreach (GameObject root in Roots) DestroyNow(root);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            pendingLevel = null; pendingOp = null;
            Application.loadedLevelNameField = "";
            Application.quitRequested = false;
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

        /// Runs frames until <paramref name="condition"/> holds; false when maxFrames passed first.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
            return condition();
        }

        /// One frame of the player loop: Start for new behaviours, FixedUpdate steps, Update, coroutines,
        /// LateUpdate, OnGUI, end-of-frame coroutines, a requested scene load, then the queued Destroy calls.
        /// A touch on the active object of that name that takes clicks: it gets "OnClick", as the UI camera sends it.
        /// False when there is none.
        public static bool Click(string name)
        {
            GameObject go = objects.Find(g => !g.destroyed && g.name == name && g.activeInHierarchy
                && g.components.Exists(c => c.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null));
            if (go == null) return false;
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                double now = clock.Elapsed.TotalSeconds;
                float dt = FixedStep > 0 ? FixedStep : Math.Min((float)(now - lastTick), Time.maximumDeltaTime);
                lastTick = now;
                Time.Advance(dt);
                if (FixedStep > 0) WWW.WaitInFlight(90);

                Behaviour[] snap = behaviours.ToArray();
                foreach (Behaviour b in snap)
                    if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
                fixedAccum += Time.deltaTime;
                // At most 50 FixedUpdate passes run per frame, and any time left over stays in
                // fixedAccum for later frames; Unity has no such pass count and bounds the
                // catch-up through Time.maximumDeltaTime instead.
                for (int n = 0; fixedAccum >= Time.fixedDeltaTime && n < 50; n++)
                {
                    fixedAccum -= Time.fixedDeltaTime;
                    foreach (Behaviour b in snap)
                        if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
                }
                foreach (Behaviour b in snap)
                    if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "Update");
                foreach (Coroutine c in coroutines.ToArray())
                    if (!c.done && !(c.wait is WaitForEndOfFrame) && Ready(c)) Step(c);
                foreach (Behaviour b in snap)
                    if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
                // OnGUI runs once per frame here, while Unity calls it once per GUI event, so
                // several times in a frame (at least layout and repaint).
                foreach (Behaviour b in snap)
                    if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "OnGUI");
                foreach (Coroutine c in coroutines.ToArray())
                    if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
                if (pendingLevel != null)
                {
                    string lvl = pendingLevel; AsyncOperation op = pendingOp;
                    pendingLevel = null; pendingOp = null;
                    DoLoad(lvl);
                    // An async load is done all at once at the end of the frame that requested it;
                    // Unity loads it in the background over later frames.
                    if (op != null) op.doneField = true;
                }
                for (int i = 0; i < destroyQueue.Count; i++)
                {
                    if (destroyQueue[i].Value > Time.time) continue;
                    Object o = destroyQueue[i].Key;
                    destroyQueue.RemoveAt(i--);
                    DestroyNow(o);
                }
                behaviours.RemoveAll(b => b.destroyed);
                coroutines.RemoveAll(c => c.done);
            }
            finally { inFrame = false; }
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            if (inFrame) { pendingLevel = name; pendingOp = op; }
            else { DoLoad(name); if (op != null) op.doneField = true; }
        }

        static void DoLoad(string name)
        {
            Debug.Log("LoadLevel " + name);
            foreach (GameObject root in Roots)
                if (!root.dontDestroy) DestroyNow(root);
            Application.loadedLevelNameField = name;
            // A level here is one new root object named after it, carrying the component class
            // named with a Scene suffix (BattleMainSceneTest for BattleTest) with placeholder
            // fields; Unity instead loads the objects saved in the scene asset.
            string typeName = name == "BattleTest" ? "BattleMainSceneTest" : name + "Scene";
            Type t = FindComponentType(typeName);
            suspend++;
            GameObject sceneRoot;
            try
            {
                sceneRoot = new GameObject(name);
                if (t != null) FillPlaceholders(sceneRoot.AddComponent(t), 4);
                else Debug.LogError("LoadLevel " + name + ": no controller class " + typeName);
            }
            finally { suspend--; }
            Wake(sceneRoot);
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindComponentType(string name)
        {
            if (typeCache.TryGetValue(name, out Type found)) return found;
            LoadReferenced();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && (found == null || t.Namespace == null)) found = t;
            }
            if (found != null) typeCache[name] = found;
            return found;
        }

        static bool referencedLoaded;
        /// Loads the assemblies the running program references (the game's own may not be loaded yet).
        static void LoadReferenced()
        {
            if (referencedLoaded) return;
            referencedLoaded = true;
            HashSet<string> seen = new HashSet<string>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) seen.Add(a.GetName().Name);
            Queue<Assembly> todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (todo.Count > 0)
                foreach (AssemblyName n in todo.Dequeue().GetReferencedAssemblies())
                {
                    if (!seen.Add(n.Name) || n.Name.StartsWith("System") || n.Name.StartsWith("Microsoft")) continue;
                    try { todo.Enqueue(Assembly.Load(n)); } catch (System.IO.IOException) { } catch (BadImageFormatException) { }
                }
        }

        // ---- lifecycle ----
        internal static void Register(Component c) { if (c is Behaviour b) behaviours.Add(b); }

        internal static void WakeComponent(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && !c.destroyed && b.enabledField && !b.enableCalled && c.go.activeInHierarchy)
            {
                b.enableCalled = true;
                Send(c, "OnEnable");
            }
        }

        internal static void DisableComponent(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Send(b, "OnDisable");
        }

        /// Awake/OnEnable for every component of an active tree that has not had them.
        internal static void Wake(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) if (go.activeInHierarchy) WakeComponent(c);
            foreach (Transform ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelfField) Wake(ch.gameObject);
        }

        /// OnDisable for a tree that went inactive; its coroutines stop.
        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b) DisableComponent(b);
                if (c is MonoBehaviour m) StopCoroutines(m, x => true);
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelfField) Sleep(ch.gameObject);
        }

        internal static void QueueDestroy(Object o, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                Transform p = go.transform.parentField;
                DestroyTree(go);
                if (p != null) { p.children.Remove(go.transform); go.transform.parentField = null; }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                EndComponent(c);
                c.go?.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) EndComponent(c);
            foreach (Transform ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
            go.transform.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        static void EndComponent(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (c is Behaviour b) DisableComponent(b);
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                StopCoroutines(m, x => true);
            }
        }

        // ---- messages ----
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        /// The most derived instance method named <paramref name="name"/> with argc parameters (any access), or null.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + argc;
            if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.ContainsGenericParameters) { m = mi; break; }
            methodCache[key] = m;
            return m;
        }

        /// Calls a Unity message method (Awake, Update...); an IEnumerator result runs as a coroutine. Exceptions are logged.
        internal static bool Send(object c, string msg)
        {
            MethodInfo m = FindMethod(c.GetType(), msg, 0);
            if (m == null) return false;
            Call(c, m, null);
            return true;
        }

        internal static bool SendMessage(Component c, string msg, object value)
        {
            MethodInfo m = value != null ? FindMethod(c.GetType(), msg, 1) : null;
            if (m != null) { Call(c, m, new[] { value }); return true; }
            m = FindMethod(c.GetType(), msg, 0);
            if (m != null) { Call(c, m, null); return true; }
            m = FindMethod(c.GetType(), msg, 1);
            if (m != null) { Call(c, m, new object[] { null }); return true; }
            return false;
        }

        static void Call(object c, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(c, args);
                // Any message whose method returns an IEnumerator runs it as a coroutine, Update
                // and Awake included; Unity allows a coroutine for Start but not for Awake or
                // Update.
                if (r is IEnumerator e && c is MonoBehaviour mb && !mb.destroyed) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && !c.done && match(c)) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.wait;
            if (w == null) return Time.frameCount > c.waitFrame;
            if (w is WaitForSeconds) return Time.frameCount > c.waitFrame && Time.time >= c.waitUntil;
            if (w is Coroutine co) return co.done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > c.waitFrame;
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed) { c.done = true; return; }
            object y;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                y = c.routine.Current;
            }
            catch (Exception e) { c.done = true; Debug.LogException(e); return; }
            if (c.done) return;
            c.waitFrame = Time.frameCount;
            c.wait = y;
            if (y is WaitForSeconds ws) c.waitUntil = Time.time + ws.seconds;
            else if (y is IEnumerator inner) c.wait = StartCoroutine(c.owner, inner);
        }

        // ---- placeholders ----
        /// Gives each unset serialized field (public or [SerializeField]) of <paramref name="c"/> what a scene asset would:
        /// GameObject/Transform/component fields a blank child object carrying it (its own fields filled to depth-1) or
        /// the owner's or an ancestor's component of that type where there is one; empty arrays/lists, "" strings and
        /// new [Serializable] objects at every level.
        public static void FillPlaceholders(Component c, int depth)
        {
            if (c == null || depth <= 0) return;
            suspend++;
            try { Fill(c, depth); }
            finally { suspend--; }
            if (suspend == 0) Wake(c.gameObject);
        }

        static void Fill(Component c, int depth)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(c);
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if ((Object)v != null || depth <= 0) continue;
                        // Unity leaves an unassigned GameObject, Transform or component reference
                        // null when it loads, so code that checks such a field for null finds an
                        // object here where Unity would give none.
                        if (ft == typeof(GameObject)) f.SetValue(c, Blank(c, f.Name));
                        else if (ft == typeof(Transform)) f.SetValue(c, Blank(c, f.Name).transform);
                        else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                        {
                            Component have = Ancestor(c, ft);
                            if (have == null)
                            {
                                have = Blank(c, f.Name).AddComponent(ft);
                                Fill(have, depth - 1);
                            }
                            f.SetValue(c, have);
                        }
                    }
                    else if (v != null) continue;
                    else if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && Serializable(ft.GetElementType())) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serializable(ft.GetGenericArguments()[0])) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && SerializableClass(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.Namespace != "System" && !ft.IsArray && !ft.IsGenericType && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        try { f.SetValue(c, Activator.CreateInstance(ft)); } catch (TargetInvocationException) { }
                    }
                }
            }
        }

        static bool SerializableClass(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

        static bool Serializable(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (SerializableClass(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && !t.IsArray);
        }

        static GameObject Blank(Component owner, string name)
        {
            GameObject go = new GameObject(name);
            go.layer = owner.gameObject.layer;
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        static Component Ancestor(Component c, Type ft)
        {
            for (Transform t = c.transform; t != null; t = t.parentField)
                foreach (Component x in t.gameObject.components)
                    if (!x.destroyed && ft.IsInstanceOfType(x)) return x;
            return null;
        }
    }
}
