// Stand-in for the Unity engine's runtime: the frame loop (Awake, Start, FixedUpdate, Update, Invoke,
// coroutines, tweens, end-of-frame destruction and scene loads), Instantiate, scene and prefab registries,
// and the host-only controls (frame stepping, input feeding, screen size) that the start and tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Timed { public string method; public float time, repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<string> log = new List<string>();
        internal static readonly List<string> errors = new List<string>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static float fixedTime;
        internal static string sceneName, pendingScene;
        internal static bool quit;
        internal const float FrameTime = 1f / 60f;

        /// <summary>Forgets every object, prefab, scene, pref and tween (tests start from here).</summary>
        internal static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); scenes.Clear(); prefabs.Clear(); log.Clear(); errors.Clear(); destroyQueue.Clear();
            building = 0; fixedTime = 0; sceneName = pendingScene = null; quit = false;
            Time.timeScale = 1f; Time.time = 0f; Time.deltaTime = FrameTime;
            Screen.width = 1080; Screen.height = 1920;
            Input.Clear();
            Physics2D.Clear();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.file = null;
            DG.Tweening.DOTween.Clear();
        }

        /// <summary>Runs a scene or prefab builder; scripts wake when it has finished setting their fields.</summary>
        internal static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building == 0) foreach (MonoBehaviour b in behaviours.ToList()) Wake(b);
        }

        /// <summary>Makes a built object a prefab: out of the scene, no lifecycle, copied by Resources.Load + Instantiate.</summary>
        internal static void RegisterPrefab(string path, GameObject prefab)
        {
            foreach (GameObject go in Hierarchy(prefab))
            {
                go.asset = true;
                objects.Remove(go);
                foreach (Component c in go.components) if (c is MonoBehaviour b) behaviours.Remove(b);
            }
            prefabs[path] = prefab;
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(go);
            sceneName = name;
            Build(scenes[name]);
        }

        internal static void Frame()
        {
            // Each frame advances a fixed 1/60 s scaled by timeScale, unlike Unity, which measures
            // the real time each frame took.
            float dt = FrameTime * Time.timeScale;
            Time.deltaTime = dt;
            Time.time += dt;
            for (int pass = 0; pass < 5; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; any = true; Send(b, "Start"); }
                if (!any) break;
            }
            fixedTime += dt;
            while (fixedTime >= 0.02f - 1e-6f)
            {
                fixedTime -= 0.02f;
                Time.deltaTime = 0.02f;
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (b.started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
                Physics2D.Step(0.02f);
                Time.deltaTime = dt;
            }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                foreach (Timed t in b.invokes.ToList())
                {
                    if (b.destroyed || !b.invokes.Contains(t)) continue;
                    t.time -= dt;
                    if (t.time > 1e-5f) continue;
                    if (t.repeat > 0) t.time += t.repeat; else b.invokes.Remove(t);
                    Send(b, t.method);
                }
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    foreach (Coroutine c in b.coroutines.ToList()) if (!c.done) Step(c, dt);
                b.coroutines.RemoveAll(c => c.done);
            }
            DG.Tweening.DOTween.Step(dt);
            Input.Clear();
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadScene(next);
            }
        }

        internal static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !quit; i--) Frame();
        }

        /// <summary>Advances a coroutine: waits for its seconds or inner coroutine, then runs to the next yield.</summary>
        internal static void Step(Coroutine c, float dt)
        {
            if (c.wait > 0 && (c.wait -= dt) > 1e-5f) return;
            if (c.waitFor != null && !c.waitFor.done) return;
            c.wait = 0; c.waitFor = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: c.wait = w.seconds; return;
                    case Coroutine inner: c.waitFor = inner; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: return;
                }
            }
            c.done = true;
        }

        /// <summary>Calls a message method by name, whatever its access, and logs what it throws.</summary>
        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            errors.Add(text);
            Console.WriteLine(text);
        }

        internal static void SendAll(string name, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToList()) if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, name, args);
        }

        internal static void SendTo(GameObject go, string name, params object[] args)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) if (c is MonoBehaviour b && !b.destroyed) Send(b, name, args);
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour b) || c.gameObject.asset) return;
            behaviours.Add(b);
            if (building == 0) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void WakeHierarchy(GameObject root)
        {
            if (building > 0 || root.asset) return;
            foreach (GameObject go in Hierarchy(root))
                foreach (Component c in go.components.ToList()) if (c is MonoBehaviour b) Wake(b);
        }

        internal static void StopCoroutinesIn(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root))
                foreach (Component c in go.components) if (c is MonoBehaviour b) { b.coroutines.ForEach(x => x.done = true); b.coroutines.Clear(); }
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject go in Hierarchy(child.gameObject)) yield return go;
        }

        internal static List<Transform> Roots() => objects.Where(o => o.transform.parent == null).Select(o => o.transform).ToList();

        internal static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal static void Destroy(Object obj)
        {
            if (obj) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
            // refuses to destroy a Transform and logs an error.
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject go)
            {
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                foreach (GameObject g in Hierarchy(go).ToList())
                {
                    objects.Remove(g);
                    g.destroyed = true;
                    foreach (Component c in g.components) Forget(c);
                }
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour b) { behaviours.Remove(b); b.coroutines.ForEach(x => x.done = true); }
            c.destroyed = true;
        }

        /// <summary>Deep copy of the object's GameObject tree; fields that point into the tree point at the copies.</summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            building++;
            try
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Value is Component c && !(c is Transform)) CopyFields(pair.Key, c, map);
                copy.name = source.name + "(Clone)";
                if (parent) copy.transform.SetParent(parent, false);
                else
                {
                    copy.transform.localPosition = source.transform.position;
                    copy.transform.localEulerAngles = source.transform.eulerAngles;
                }
            }
            finally { building--; }
            WakeHierarchy(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            if (source.transform is RectTransform rs && copy.transform is RectTransform rc)
            {
                rc.anchoredPosition = rs.anchoredPosition;
                rc.sizeDelta = rs.sizeDelta;
            }
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                added.owner = copy;
                copy.components.Add(added);
                map[c] = added;
                Added(added);
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly Type[] plumbing = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void CopyFields(Object source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour sb) ((Behaviour)copy).enabled = sb.enabled;
            // Every instance field is copied, private and non-serialized ones too, unlike Unity,
            // which copies only serialized fields and leaves the rest at their defaults.
            for (Type t = source.GetType(); t != null && Array.IndexOf(plumbing, t) < 0; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : value;
                case Array array:
                    Array a = (Array)array.Clone();
                    for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
                    return a;
                case IList list when value.GetType().IsGenericType:
                    IList l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) l.Add(CopyValue(item, map));
                    return l;
                // Other references, such as plain class objects, end up shared by original and
                // copy, whereas Unity gives serialized fields of [Serializable] classes their own
                // copies.
                default: return value;
            }
        }
    }

    public class Time
    {
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float timeScale { get; set; } = 1f;
        internal static float time;
    }

    public class Debug
    {
        public static void Log(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Engine.log.Add(text);
            Console.WriteLine(text);
        }
    }

    public class Application
    {
        /// <summary>
        /// The value is stored but not read by the frame loop, which keeps 1/60 s frames, unlike
        /// Unity, where it caps the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // The flag stops Engine.Run before its next frame, unlike Unity, where Quit closes the
            // player and is ignored in the editor.
            Engine.quit = true;
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 unless the host changes it, unlike Unity, which reports the real
        /// screen or window size.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    /// <summary>
    /// Only these two keys exist here, unlike the full Unity enum, though Escape has the same value
    /// 27.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>Mouse button 0 and keys, fed by the host and valid for one frame.</summary>
    public sealed class Input
    {
        internal static bool down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Always zero, unlike Unity on a touch screen.
        /// </summary>
        public static int touchCount => 0;
        /// <summary>
        /// Buttons other than 0 are never pressed here, unlike Unity, which also tracks the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        internal static void Clear() { down = up = false; keys.Clear(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        /// <summary>Loads at the end of the frame: everything not kept is destroyed and the scene's builder runs.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
