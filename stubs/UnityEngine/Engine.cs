// Stand-in for the Unity engine's player loop. It is not part of Unity's API: the host and the
// tests call Engine.Frame() to run one frame of 1/30 s, in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static List<Action> later = new List<Action>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        private class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float rate; public bool cancelled; }

        /// <summary>Runs one frame: scene activation, Start, triggers, Update, coroutines and invokes, LateUpdate, tweens.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly FrameTime here, so Time.deltaTime is the same constant
            // each frame, whereas Unity's varies with the real time each frame took.
            Time.deltaTime = FrameTime;
            Time.time += Time.deltaTime;

            SceneManagement.SceneManager.ActivatePending();
            foreach (var mb in Behaviours()) if (!mb.started) { mb.started = true; Send(mb, "Start"); }
            Physics2D.Step();
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            RunLater();
            RunCoroutines();
            RunInvokes();
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (var o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Calls the action on the next frame, as a service answers a request.</summary>
        public static void Later(Action action) => later.Add(action);

        /// <summary>Drops every object, coroutine, invoke and tween, as a fresh start of the program would.</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); later.Clear(); pendingDestroy.Clear();
            DG.Tweening.DOTween.KillAll();
            Physics2D.Clear();
            SceneManagement.SceneManager.Clear();
            Time.time = 0; Time.frameCount = 0;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is MonoBehaviour mb && mb.enabledValue) list.Add(mb);
            return list;
        }

        internal static IEnumerable<Component> FindComponents(Type type)
        {
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (type.IsInstanceOfType(c)) yield return c;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null) break;
            }
            methods[(type, name, argCount)] = found;
            return found;
        }

        /// <summary>Calls a message found by name, of any access level and return type; an exception is logged as the engine does.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return;
            if (args.Length == 1 && args[0] != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])) return;
            try { m.Invoke(mb, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabledValue && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (wasActive != now) Propagate(go, now, true);
        }

        private static void Propagate(GameObject go, bool now, bool first)
        {
            if (!first && !go.active) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (now) Wake(mb);
                else
                {
                    if (mb.enabledValue && mb.awoken) Send(mb, "OnDisable");
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (var child in go.transform.children.ToArray()) Propagate(child.gameObject, now, false);
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError(owner.name + " is switched off, so it starts no coroutine");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { c.done = true; Debug.LogException(e); return; }
            var cur = c.routine.Current;
            c.resumeFrame = Time.frameCount + 1;
            c.resumeTime = cur is WaitForSeconds w ? Time.time + w.seconds : 0;
            c.waitFor = cur as Coroutine ?? (cur is IEnumerator e2 ? StartCoroutine(c.owner, e2, null) : null);
        }

        private static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Time.frameCount < c.resumeFrame || Time.time + 1e-4f < c.resumeTime || (c.waitFor != null && !c.waitFor.done)) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner && match(c)) c.done = true;
        }

        // ---------------------------------------------------------------- invokes
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
            => invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, rate = rate });

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (var e in invokes) if (e.owner == (object)owner && e.method == method) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
            => invokes.Exists(e => e.owner == (object)owner && e.method == method && !e.cancelled);

        private static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.cancelled || e.owner.destroyed) { e.cancelled = true; continue; }
                if (Time.time + 1e-4f < e.time) continue;
                e.time += e.rate;
                if (e.owner.gameObject.activeInHierarchy) Send(e.owner, e.method);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        private static void RunLater()
        {
            var now = later;
            later = new List<Action>();
            foreach (var a in now)
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---------------------------------------------------------------- destroy and instantiate
        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is Component comp && !(comp is Transform))
            {
                if (comp.destroyed) return;
                comp.gameObject.components.Remove(comp);
                // Only OnDestroy is sent, here and in DestroyTree, whereas Unity first sends
                // OnDisable to an enabled behaviour on an active object and then OnDestroy.
                if (comp is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                comp.destroyed = true;
                return;
            }
            // Destroying a Transform takes its whole GameObject down here, whereas Unity refuses
            // to destroy a Transform component and logs an error instead.
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null || go.destroyed) return;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.transform.parentTransform = null;
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = CloneTree(src, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            if (copy.activeInHierarchy) Propagate(copy, true, true);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var srt = src.transform as RectTransform;
            var go = srt == null ? new GameObject(src.name) : new GameObject(src.name, typeof(RectTransform));
            go.layer = src.layer;
            go.tag = src.tag;
            go.active = src.active;
            if (srt != null) ((RectTransform)go.transform).anchoredPosition = srt.anchoredPosition;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]) as the engine does; references into the copied hierarchy point at the copies.</summary>
        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            var stubs = typeof(Object).Assembly;
            for (var t = src.GetType(); t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.IsNotSerialized) continue;
                    if (t.Assembly != stubs)
                    {
                        if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly) continue;
                        if (typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface) continue;
                        if (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>)) continue;
                    }
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) nl.Add(Remap(item, map));
                return nl;
            }
            // Any other value, such as a plain class instance, is passed through unchanged, so the
            // original and the clone share that one object, whereas Unity's serialization gives
            // the clone its own copy of a [Serializable] class and copies no fields of other
            // classes.
            return value;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, as a scene change does.</summary>
        internal static void UnloadScene()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
        }
    }
}
