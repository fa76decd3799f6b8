// Stand-in for the Unity engine: the frame loop, script messages, coroutines, cloning and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host program's side of the engine: scenes, prefabs and frames.</summary>
    public static class Host
    {
        public static bool QuitRequested { get; internal set; }

        // Switches to the scene now: the old scene's objects go, the builder runs, then the new objects wake.
        public static void LoadScene(string nameOrIndex) => Engine.Load(nameOrIndex);

        // Takes the object and its children out of the scene as a template that runs nothing.
        public static GameObject Prefab(GameObject go)
        {
            go.transform.SetParent(null);
            go.prefab = true;
            Engine.Refresh(go, true);
            return go;
        }

        public static void Frame() => Engine.Frame();

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) Engine.Frame();
        }

        public static void Reset()
        {
            Engine.Unload();
            Engine.pendingScene = null;
            Time.timeScale = 1;
            QuitRequested = false;
            Input.Reset();
            GUI.Reset();
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static int building, frame;
        internal static string pendingScene;
        static bool endOfFrame;
        static double fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Live() => scene.ToArray().Where(g => g.Live);

        // The most derived declaration of a message, private or not.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        // Calls a message; as in Unity, an exception in a script is logged and the frame goes on.
        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return;
            // A message declared as IEnumerator, such as IEnumerator Start, is only called here
            // and the iterator it returns is dropped, so none of its body runs, whereas Unity
            // starts it as a coroutine; errors go to standard error rather than through
            // Debug.LogException.
            try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        // Sends a message to every script on the object (collision, trigger and particle messages).
        internal static void SendTo(GameObject go, string name, object arg)
        {
            if (!go.Live || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) if (mb.awoken) Call(mb, name, arg);
        }

        static void Broadcast(string name)
        {
            foreach (var g in Live())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.onEnabled && mb.started && !mb.destroyed) Call(mb, name);
        }

        static void RunStarts()
        {
            foreach (var g in Live())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.onEnabled && !mb.started) { mb.started = true; Call(mb, "Start"); }
        }

        // Awake and OnEnable when an object becomes live and active; OnDisable when it stops running.
        internal static void Refresh(GameObject go, bool deep)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.awoken && go.Live && go.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
                bool run = go.Live && go.activeInHierarchy && mb.enabledField && !mb.destroyed;
                if (run && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
                else if (!run && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                if (!go.activeInHierarchy) mb.StopAllCoroutines();
            }
            if (deep) foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject, true);
        }

        internal static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); more = false; }
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.frame = c.wait is WaitForEndOfFrame && !endOfFrame ? frame : frame + 1;
            if (c.wait is WaitForSeconds w) c.until = Time.timeAsDouble + w.seconds;
        }

        static void Resume(bool atEnd)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.frame > frame || (c.wait is WaitForEndOfFrame) != atEnd) continue;
                if (c.wait is WaitForSeconds && Time.timeAsDouble < c.until) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Frame()
        {
            frame++;
            endOfFrame = false;
            float dt = Time.frameDelta * Time.timeScale;
            Time.timeAsDouble += dt;
            RunStarts();
            fixedTime += dt;
            // The loop has no cap, so a long frame runs as many fixed steps as fit: a frameDelta
            // of 0.1 with a fixedDeltaTime of 0.02 gives five, whereas Unity limits the catch-up
            // with Time.maximumDeltaTime.
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            RunStarts();
            Broadcast("Update");
            Resume(false);
            foreach (var i in invokes.Where(i => i.time <= Time.timeAsDouble).ToArray())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            Broadcast("LateUpdate");
            // OnGUI runs once per frame here, whereas Unity calls it several times a frame, once
            // for each GUI event such as layout and repaint.
            Broadcast("OnGUI");
            GUI.EndPass();
            endOfFrame = true;
            Resume(true);
            foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();
            if (pendingScene != null) Load(pendingScene);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToArray()) DestroyNow(c);
                g.destroyed = true;
                g.transform.parentT?.children.Remove(g.transform);
                scene.Remove(g);
                return;
            }
            if (o is MonoBehaviour mb)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => i.owner == mb);
            }
            o.destroyed = true;
            if (o is Component comp && !(o is Transform)) comp.go.components.Remove(comp);
        }

        internal static void Unload()
        {
            // Templates go last, as assets outlive the scene: an OnDestroy may still instantiate one.
            for (int pass = 0; pass < 5 && scene.Count > 0; pass++)
                foreach (var g in scene.OrderBy(g => g.IsPrefab).ToArray()) DestroyNow(g);
            scene.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
        }

        internal static void Load(string nameOrIndex)
        {
            pendingScene = null;
            var s = SceneManager.Find(nameOrIndex);
            Unload();
            SceneManager.active = s.scene;
            building++;
            try { s.build(); }
            finally { building--; }
            foreach (var g in scene.ToArray()) g.dormant = false;
            foreach (var g in scene.ToArray()) Refresh(g, false);
        }

        // Instantiate: copies the hierarchy; references inside it point at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component comp)
            {
                var copy = (GameObject)Clone(comp.gameObject, position, rotation);
                return copy.components[comp.gameObject.components.IndexOf(comp)];
            }
            // Any other object gets a shallow MemberwiseClone, so its reference fields are shared
            // with the original and its name gets no (Clone) suffix, unlike in Unity.
            if (!(original is GameObject src)) return (Object)CloneMethod.Invoke(original, null);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            building++;
            try
            {
                GameObject Make(GameObject s)
                {
                    var d = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
                    made.Add(d);
                    map[s] = d;
                    map[s.transform] = d.transform;
                    foreach (var c in s.components.Skip(1))
                        map[c] = d.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                    foreach (var child in s.transform.children) Make(child.gameObject);
                    return d;
                }
                var root = Make(src);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                root.name = src.name + "(Clone)";
                root.transform.parentT = null;
                if (position.HasValue) root.transform.localPos = position.Value;
                if (rotation.HasValue) root.transform.localRot = rotation.Value;
                if (!position.HasValue) root.transform.localPos = src.transform.position;
            }
            finally { building--; }
            foreach (var g in made) g.dormant = building > 0;
            Refresh(made[0], true);
            return made[0];
        }

        static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: case Delegate _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IDictionary d:
                    var dict = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in d) dict[e.Key] = CopyValue(e.Value, map);
                    return dict;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(CopyValue(e, map));
                    return list;
            }
            // An instance of a class from outside the engine's assembly is returned as it is, so
            // the original and the clone share it, whereas Unity gives a Serializable class field
            // its own copy.
            if (v.GetType().IsValueType || v.GetType().Assembly != typeof(Object).Assembly) return v;
            var copy = CloneMethod.Invoke(v, null);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
