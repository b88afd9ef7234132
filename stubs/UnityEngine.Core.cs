// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Transform, RectTransform, Behaviour and MonoBehaviour with the engine's lifecycle, coroutines
// and Invoke, driven frame by frame by EngineHost, which the console host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;
        static int nextId = 1;
        readonly int id = nextId++;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;
        /// <summary>
        /// Gives the name alone, while Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineHost.Clone(original, parent, false);
        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineHost.pendingDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            // Keeps the whole tree above the target even when the target is a child; Unity honours
            // DontDestroyOnLoad only on root objects and warns otherwise.
            if (g != null) g.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        internal virtual void CopyFrom(Object src) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keep, asset;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform => (Transform)components[0];

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            components.Add(rect ? new RectTransform() : new Transform());
            components[0].gameObject = this;
            EngineHost.objects.Add(this);
        }
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && !asset && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            // RequireComponent and DisallowMultipleComponent are not looked at, so no required
            // component is added and duplicates are allowed, unlike Unity.
            Component c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            // The name is copied once, so renaming the object later does not reach its components,
            // while Unity's Component.name always reads the object's current name.
            c.name = name;
            components.Add(c);
            EngineHost.Added(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos, localScl = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Transform Find(string n)
        {
            // Only direct children are matched, by whole name; a path such as "a/b" finds nothing
            // here, where Unity walks it down the hierarchy.
            foreach (Transform c in children) if (c.go.name == n) return c;
            return null;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            bool was = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            // Only world position and scale are kept; the local rotation stays as it was, so the
            // world rotation changes under a rotated parent, where Unity keeps it.
            if (worldPositionStays)
            {
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                position = wp;
            }
            if (was != go.activeInHierarchy) EngineHost.ActiveChanged(go, !was);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Inverse(parentT.rotation) * value;
        }
        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        /// <summary>
        /// Rotation plays no part in this mapping, nor in InverseTransformPoint, lossyScale or
        /// worldToLocalMatrix, while Unity applies the rotations of the parent chain; results agree
        /// only for unrotated hierarchies.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 s = lossyScale, p = position;
                Vector3 inv = new Vector3(Div(1, s.x), Div(1, s.y), Div(1, s.z));
                return new Matrix4x4 { scale = inv, offset = -Vector3.Scale(p, inv) };
            }
        }
        /// <summary>
        /// Always world +Z whatever the rotation, while Unity turns it by the transform's rotation.
        /// </summary>
        public Vector3 forward => Vector3.forward;

        internal void Walk(Action<Transform> f) { f(this); foreach (Transform c in children.ToList()) c.Walk(f); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool inactive)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.components.OfType<T>());
            foreach (Transform c in children) c.Collect(list, inactive);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta;
        // anchors sit at the parent's pivot in this stand-in, so the anchored position is the local one
        public Vector2 anchoredPosition { get => localPos; set => localPos = new Vector3(value.x, value.y, localPos.z); }
        // the rectangle on the screen: UI lives on an overlay canvas whose units are screen pixels
        public Rect ScreenRect()
        {
            Vector3 s = lossyScale, p = position;
            float w = Math.Abs(sizeDelta.x * s.x), h = Math.Abs(sizeDelta.y * s.y);
            return new Rect(p.x - pivot.x * w, p.y - pivot.y * h, w, h);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour m && go.activeInHierarchy && m.awoken) EngineHost.Send(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();
        [NonSerialized] internal List<(float at, string method)> invokes = new List<(float, string)>();

        /// <summary>
        /// Starts even when the object is inactive, where Unity refuses with an error and the
        /// routine never runs.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            routines.Add(c);
            EngineHost.Advance(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            routines.Remove(routine);
        }
        public void StopAllCoroutines() { foreach (Coroutine c in routines.ToList()) StopCoroutine(c); }
        public void Invoke(string methodName, float time) { invokes.Add((Time.time + time, methodName)); }
    }

    /// <summary>The engine player's side: frames, scene loading and object bookkeeping, driven by the host.</summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int loading;
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested;
        internal static string pendingScene;
        internal static AsyncOperation pendingOp;

        public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.asset);

        /// <summary>A prefab: an object outside the scene that Instantiate copies; its scripts never run.</summary>
        public static GameObject CreatePrefab(string name, bool rect = false) => new GameObject(name, rect) { asset = true };
        public static GameObject CreateObject(string name, bool rect) => new GameObject(name, rect);

        /// <summary>Forgets every object and resets the clock (a fresh start of the program).</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); awakeQueue.Clear(); pendingDestroy.Clear();
            DG.Tweening.TweenRunner.KillAll();
            Time.time = 0; pendingScene = null; pendingOp = null; QuitRequested = false; loading = 0;
            SceneManagement.SceneManager.active = new SceneManagement.Scene("");
            Input.Reset();
            Log.Clear(); Errors.Clear();
        }

        /// <summary>While a scene or boot set is being built, Awake waits until all its objects hold their fields.</summary>
        public static void BeginBuild() { loading++; }
        public static void EndBuild()
        {
            if (--loading > 0) return;
            foreach (MonoBehaviour m in awakeQueue.ToList())
            {
                awakeQueue.Remove(m);
                if (!m.destroyed && m.go.activeInHierarchy) Wake(m);
            }
        }

        /// <summary>Exceptions thrown by scripts: the engine logs them and goes on with the frame.</summary>
        public static readonly List<string> Errors = new List<string>();
        static void Report(string where, Exception e)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains(".cs:"))?.Trim();
            Errors.Add($"{where}: {e.GetType().Name}: {e.Message} {at}");
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type b = t; b != null && m == null; b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            return methods[(t, name)] = m;
        }

        internal static void Send(MonoBehaviour m, string message)
        {
            MethodInfo mi = FindMethod(m.GetType(), message);
            if (mi == null) return;
            object r;
            try { r = mi.Invoke(m, null); }
            catch (TargetInvocationException e) { Report($"{m.GetType().Name}.{message} on {m.go.name}", e.InnerException); return; }
            if (r is IEnumerator routine && message == "Start") m.StartCoroutine(routine);
        }

        internal static void Added(Component c)
        {
            if (c is not MonoBehaviour m) return;
            behaviours.Add(m);
            if (loading > 0 || !c.go.activeInHierarchy) { awakeQueue.Add(m); return; }
            Wake(m);
        }

        static void Wake(MonoBehaviour m)
        {
            m.awoken = true;
            Send(m, "Awake");
            if (!m.destroyed && m.enabledFlag && m.go.activeInHierarchy) Send(m, "OnEnable");
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            g.transform.Walk(t =>
            {
                if (t.go != g && !t.go.activeSelfFlag) return;
                foreach (Component c in t.go.components.ToList())
                {
                    if (c is not MonoBehaviour m || m.destroyed) continue;
                    if (nowActive)
                    {
                        if (!m.awoken) { if (loading == 0) { awakeQueue.Remove(m); Wake(m); } }
                        else if (m.enabledFlag) Send(m, "OnEnable");
                    }
                    else if (m.awoken)
                    {
                        if (m.enabledFlag) Send(m, "OnDisable");
                        m.StopAllCoroutines();
                    }
                }
            });
        }

        static bool Live(MonoBehaviour m) => !m.destroyed && m.awoken && m.enabledFlag && m.go.activeInHierarchy;

        /// <summary>Runs one frame of 1/60 s: Start, Update, tweens (DOTween updates during Update), coroutines, Invoke, LateUpdate, end of frame, destroys, scene loads.</summary>
        public static void Step()
        {
            // Every frame lasts exactly 1/60 s, so Time.time advances in fixed steps, unlike the
            // varying frame time of a real player.
            Time.deltaTime = 1f / 60f;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour m in behaviours.ToList())
                if (Live(m) && !m.started) { m.started = true; Send(m, "Start"); }
            foreach (MonoBehaviour m in behaviours.ToList())
                if (Live(m) && m.started) Send(m, "Update");
            DG.Tweening.TweenRunner.Update(Time.deltaTime);
            foreach (MonoBehaviour m in behaviours.ToList())
            {
                if (m.destroyed) continue;
                foreach (Coroutine c in m.routines.ToList())
                    if (!c.done && !(c.waiting is WaitForEndOfFrame) && Ready(c)) Advance(c);
                foreach (var inv in m.invokes.ToList())
                    if (inv.at <= Time.time + 1e-4f && m.invokes.Remove(inv) && Live(m))
                        Send(m, inv.method);
            }
            foreach (MonoBehaviour m in behaviours.ToList())
                if (Live(m) && m.started) Send(m, "LateUpdate");
            foreach (MonoBehaviour m in behaviours.ToList())
                foreach (Coroutine c in m.routines.ToList())
                    if (!c.done && c.waiting is WaitForEndOfFrame) { c.waiting = null; Advance(c); }
            FlushDestroy();
            Input.EndFrame();
            if (pendingOp != null && pendingOp.allowSceneActivation) { string n = pendingOp.sceneName; pendingOp = null; LoadNow(n); }
            if (pendingScene != null) { string n = pendingScene; pendingScene = null; LoadNow(n); }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time + 1e-4f >= c.resumeAt;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        internal static void Advance(Coroutine c)
        {
            c.waiting = null;
            while (!c.done)
            {
                if (c.owner.destroyed) { c.done = true; break; }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { c.done = true; c.owner.routines.Remove(c); Report($"coroutine of {c.owner.GetType().Name} on {c.owner.go?.name}", ex); break; }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; c.owner.routines.Remove(c); }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waiting = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                if (y is Coroutine inner && inner.done) continue;
                break;
            }
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) foreach (Transform t in g.transform.GetComponentsInChildren<Transform>())
                    foreach (MonoBehaviour m in t.go.components.OfType<MonoBehaviour>().ToList())
                        if (m.awoken && m.enabledFlag) Send(m, "OnDisable");
                g.transform.Walk(t =>
                {
                    foreach (Component c in t.go.components.ToList())
                    {
                        if (c is MonoBehaviour m) { if (m.awoken) Send(m, "OnDestroy"); m.StopAllCoroutines(); behaviours.Remove(m); }
                        c.destroyed = true;
                    }
                    t.go.destroyed = true;
                    objects.Remove(t.go);
                });
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m)
                {
                    if (m.awoken && m.enabledFlag && m.go.activeInHierarchy) Send(m, "OnDisable");
                    if (m.awoken) Send(m, "OnDestroy");
                    m.StopAllCoroutines(); behaviours.Remove(m);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void LoadNow(string sceneName)
        {
            // An unknown scene name throws out of Step or LoadScene, where Unity logs an error and
            // keeps the current scene.
            if (!SceneBuilders.TryGetValue(sceneName, out Action build)) throw new Exception("no scene named " + sceneName);
            foreach (GameObject g in objects.Where(g => g.transform.parentT == null && !g.keep).ToList()) DestroyNow(g);
            DG.Tweening.TweenRunner.Update(0f);
            SceneManagement.SceneManager.active = new SceneManagement.Scene(sceneName);
            BeginBuild();
            try { build(); }
            finally { EndBuild(); }
        }

        /// <summary>Loads a scene at once (the editor's play button, or the host's start).</summary>
        public static void LoadScene(string sceneName) { LoadNow(sceneName); }

        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            GameObject srcGo = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(srcGo.transform, map);
            BeginBuild();
            try
            {
                foreach (var pair in map.ToList()) if (pair.Key is Component sc && !(sc is Transform)) Remap(sc, (Component)pair.Value, map);
                copy.name = srcGo.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, worldStays);
            }
            finally { EndBuild(); }
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.go.name, src is RectTransform) { tag = src.go.tag, layer = src.go.layer, activeSelfFlag = src.go.activeSelfFlag };
            Transform t = g.transform;
            t.localPos = src.localPos; t.localRot = src.localRot; t.localScl = src.localScl;
            if (src is RectTransform sr && t is RectTransform tr)
            { tr.sizeDelta = sr.sizeDelta; tr.pivot = sr.pivot; tr.anchorMin = sr.anchorMin; tr.anchorMax = sr.anchorMax; }
            map[src.go] = g; map[src] = t;
            foreach (Component c in src.go.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType());
                nc.go = g; nc.name = g.name;
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.children)
            {
                GameObject cg = CloneTree(child, map);
                cg.transform.parentT = t;
                t.children.Add(cg.transform);
            }
            return g;
        }

        static void Remap(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !Serialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            dst.CopyFrom(src);
            if (dst is MonoBehaviour m) { behaviours.Add(m); awakeQueue.Add(m); }
        }

        // the engine copies public and [SerializeField] fields of the types it can serialize
        static bool Serialized(FieldInfo f)
        {
            Type ft = f.FieldType;
            bool own = f.DeclaringType.Namespace?.StartsWith("UnityEngine") == true || f.DeclaringType.Namespace?.StartsWith("DG") == true;
            if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return !(typeof(Delegate).IsAssignableFrom(ft) || ft.IsArray && ft.GetArrayRank() > 1 || typeof(IDictionary).IsAssignableFrom(ft));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a when a.Rank == 1:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(CopyValue(x, map));
                    return nl;
                case Events.UnityEventBase ev: return ev.CloneFor(map);
                case object o when o.GetType().IsClass && !(o is string) && o.GetType().IsSerializable:
                    object n = Activator.CreateInstance(o.GetType());
                    foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(o), map));
                    return n;
                default: return v;
            }
        }
    }
}
