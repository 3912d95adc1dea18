// Stand-in for the Unity engine (not the engine itself): the player loop, scene loading,
// coroutines and the small host side that the example program and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        private static bool building;
        private static float fixedTime;
        private static string pendingScene;
        internal static string sceneName;

        /// <summary>Registers a scene by name: the action creates its objects and sets their fields.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads the named scene at once, for the first scene of a run.</summary>
        public static void LoadFirst(string name) => Load(name);

        /// <summary>Takes an object and its children out of the scene: never found, never updated, kept across loads.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.prefab = true;
            return root;
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);
        internal static bool IsKeyDown(KeyCode key) => keysDown.Contains(key);
        internal static bool IsKeyUp(KeyCode key) => keysUp.Contains(key);

        /// <summary>A joint breaks: it is destroyed and its object hears OnJointBreak2D.</summary>
        public static void BreakJoint(Joint2D joint)
        {
            GameObject owner = joint.gameObject;
            Destroy(joint);
            owner.SendMessage("OnJointBreak2D", joint);
        }

        /// <summary>Runs frames at 60 a second for that much game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++) Frame();
        }

        public static void Frame()
        {
            // Every frame advances exactly 1/60 s times timeScale, while Unity's deltaTime follows
            // the real time the frame took.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
            {
                Broadcast("FixedUpdate");
                Resume(r => r.waitingFor is WaitForFixedUpdate);
            }
            Broadcast("Update");
            Resume(r => r.waitingFor == null || (r.waitingFor is WaitForSeconds && Time.time >= r.resumeAt - 1e-5f));
            foreach (Animator animator in Live<Animator>()) animator.Tick(Time.deltaTime);
            Resume(r => r.waitingFor is WaitForEndOfFrame);
            keysDown.Clear();
            keysUp.Clear();
            if (pendingScene != null) Load(pendingScene);
        }

        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !IsPrefab(g)).ToList();

        internal static void RequestLoad(string name) => pendingScene = name;

        private static void Load(string name)
        {
            pendingScene = null;
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.keep)) Destroy(g);
            sceneName = name;
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null)) Wake(g);
            RunStarts();
        }

        private static bool IsPrefab(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
                if (t.gameObject.prefab) return true;
            return false;
        }

        /// <summary>The components of that type on active scene objects.</summary>
        internal static IEnumerable<T> Live<T>() where T : Component =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        private static void Broadcast(string method)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, method, null);
        }

        private static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = Live<MonoBehaviour>().Where(b => b.awoken && !b.started && b.enabled).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in pending)
                {
                    if (!b || b.started || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
        }

        internal static void Register(GameObject g) => objects.Add(g);

        /// <summary>Awake and OnEnable for each behaviour that has become active and never woke.</summary>
        internal static void Wake(GameObject root)
        {
            if (building || IsPrefab(root) || !root.activeInHierarchy) return;
            foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>())
            {
                if (!b || b.awoken || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Call(b, "Awake", null);
                if (b) Call(b, "OnEnable", null);
            }
        }

        internal static void Deactivated(GameObject root)
        {
            HashSet<Component> inside = new HashSet<Component>(root.GetComponentsInChildren<MonoBehaviour>());
            StopCoroutines(r => inside.Contains(r.owner));
        }

        internal static void Destroy(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                // Destruction takes effect at once: the objects are flagged, dropped from the
                // scene list and unlinked from their parent immediately. Unity's Object.Destroy
                // waits until after the current frame's update loop.
                foreach (Transform t in g.transform.Hierarchy().Reverse())
                {
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            StopCoroutines(r => r.owner.destroyed);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyHierarchy(source.transform, null, map).gameObject;
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Wake(copy);
            return (T)map[original];
        }

        private static Transform CopyHierarchy(Transform from, Transform parent, Dictionary<object, object> map)
        {
            GameObject to = new GameObject(from.gameObject.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = from.gameObject.tag, layer = from.gameObject.layer, active = from.gameObject.active
            };
            map[from.gameObject] = to;
            map[from] = to.transform;
            to.transform.localPosition = from.localPosition;
            to.transform.localRotation = from.localRotation;
            to.transform.localScale = from.localScale;
            if (from is RectTransform rect) ((RectTransform)to.transform).sizeDelta = rect.sizeDelta;
            if (parent != null)
            {
                parent.children.Add(to.transform);
                to.transform.parentTransform = parent;
            }
            foreach (Component c in from.gameObject.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = to;
                to.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in from.children) CopyHierarchy(child, to.transform, map);
            return to.transform;
        }

        /// <summary>Copies every field; references into the copied hierarchy point into the copy.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Every instance field is copied, private and non-serialized ones included, while
            // Unity's Instantiate copies only serialized fields. Runtime state therefore carries
            // over into the copy here.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object && map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which) => routines.RemoveAll(r => which(r));

        private static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in routines.Where(ready).ToList())
                if (routines.Contains(c)) Step(c);
        }

        private static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                bool more;
                try
                {
                    more = c.stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object current = c.stack.Peek().Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingFor = current;
                if (current is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
                return;
            }
            routines.Remove(c);
        }

        // ---- reflection ----

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static object Call(object target, string name, object argument)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
