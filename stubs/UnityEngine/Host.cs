// Stand-in for the Unity engine (not Unity itself): the player loop. Host is the host-facing
// side the Unity player had: it registers scenes and prefabs, takes the keys held for a frame,
// and runs one frame at a time (Start, physics, Update, coroutines, LateUpdate, destroys, scene
// load). Objects, copies and Unity's serializer defaults are kept here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static List<MonoBehaviour> held;
        static bool buildingPrefab;
        static int frame, sceneIndex = -1, pendingScene = -1;

        /// <summary>Exceptions thrown by the game's callbacks, printed as Unity's console does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        // ---- host-facing calls ----

        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
            foreach (GameObject g in prefabs.Values) Kill(g);
            objects.Clear(); behaviours.Clear(); prefabs.Clear(); scenes.Clear();
            coroutines.Clear(); doomed.Clear(); touching.Clear(); Errors.Clear();
            held = null; buildingPrefab = false;
            frame = 0; sceneIndex = -1; pendingScene = -1;
            Time.Reset();
            Input.Set(new KeyCode[0], null);
            Input.EndFrame();
            RenderSettings.skybox = null;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        /// <summary>Adds a scene in build order, with the code that builds its objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Builds a prefab kept out of the scene, for Resources.Load and for fields.</summary>
        public static GameObject AddPrefab(string name, Func<GameObject> build)
        {
            buildingPrefab = true;
            try
            {
                GameObject root = build();
                prefabs[name] = root;
                return root;
            }
            finally { buildingPrefab = false; }
        }

        public static void SetInput(IEnumerable<KeyCode> keys, IDictionary<string, float> axes) => Input.Set(keys, axes);

        /// <summary>Unloads the scene and builds the one at this build index, Awake held back until all is built.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(g);
            sceneIndex = index;
            held = new List<MonoBehaviour>();
            try { scenes[index].build(); }
            finally
            {
                List<MonoBehaviour> wake = held;
                held = null;
                foreach (MonoBehaviour mb in wake) Awake(mb);
            }
        }

        public static void Frame(float dt)
        {
            frame++;
            Time.Advance(dt);
            RunStarts();
            // Physics steps on scaled time: none while the game is paused (timeScale 0).
            if (Time.deltaTime > 0)
            {
                // Unity runs physics in fixed steps and calls FixedUpdate. Here FixedUpdate is
                // never called, and each active Rigidbody takes one step of the frame's scaled
                // delta.
                foreach (Rigidbody rb in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
                    if (!rb.destroyed) rb.Step(Time.deltaTime);
                Triggers();
            }
            Each("Update");
            StepCoroutines();
            Each("LateUpdate");
            EndOfFrame();
            Input.EndFrame();
            if (pendingScene >= 0) LoadScene(pendingScene);
        }

        // ---- scenes and objects ----

        internal static int ActiveScene => sceneIndex;
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;

        internal static void RequestScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            else pendingScene = index;
        }

        internal static void RequestScene(int index) => pendingScene = index;

        public static GameObject Prefab(string name) => prefabs.TryGetValue(name, out GameObject g) ? g : null;

        /// <summary>The scene's live objects in creation order.</summary>
        public static IEnumerable<GameObject> Objects() => objects.Where(g => !g.destroyed).ToList();

        internal static List<Collider> Colliders() => objects.SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToList();

        internal static GameObject Find(string name)
        {
            // Unity's GameObject.Find also follows slash-separated paths such as "a/b". Here the
            // whole string after an optional leading slash must equal one object's name, so a path
            // finds nothing.
            bool root = name.StartsWith("/");
            string n = root ? name.Substring(1) : name;
            return objects.FirstOrDefault(g => g.name == n && g.activeInHierarchy && (!root || g.transform.parent == null));
        }

        internal static void Register(GameObject go)
        {
            if (buildingPrefab) go.isPrefab = true;
            else objects.Add(go);
        }

        internal static void Added(Component c)
        {
            Defaults(c, 0);
            if (c.gameObject.isPrefab || !(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (held != null) held.Add(mb);
            else Awake(mb);
        }

        internal static void Woken(GameObject go)
        {
            if (held != null || go.isPrefab) return;
            foreach (MonoBehaviour mb in Hierarchy(go).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList()) Awake(mb);
        }

        internal static void Keep(Object target)
        {
            Transform t = (target as Component)?.transform ?? (target as GameObject)?.transform;
            while (t?.parent != null) t = t.parent;
            if (t != null) t.gameObject.kept = true;
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(t => Hierarchy(t.gameObject)));

        static bool Live(MonoBehaviour mb) => !mb.destroyed && !mb.gameObject.destroyed && !mb.gameObject.isPrefab && mb.gameObject.activeInHierarchy;

        /// <summary>
        /// Only Awake, Start, Update, LateUpdate and the three trigger messages are ever called
        /// here. Unity also sends OnEnable, OnDisable, OnDestroy, FixedUpdate and collision
        /// messages.
        /// </summary>
        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || !Live(mb)) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        // ---- callbacks ----

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                if (found != null) break;
            }
            return methods[(type, name, argc)] = found;
        }

        static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = behaviours.Where(b => !b.started && b.awoken && b.enabled && Live(b)).ToList();
                if (todo.Count == 0) return;
                foreach (MonoBehaviour mb in todo)
                {
                    if (mb.started || !Live(mb)) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        static void Each(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.enabled && Live(mb)) Call(mb, name);
        }

        // Every overlapping pair of colliders on two objects, one of them a trigger.
        static void Triggers()
        {
            var cols = Colliders();
            var boxes = cols.Select(c => c.Box()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Unity needs a Rigidbody or CharacterController on one collider of the pair
                    // and applies layer rules. Here any trigger whose box overlaps a collider on
                    // another object counts.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    var (p, q) = (boxes[i], boxes[j]);
                    if (p.min.x < q.max.x && p.max.x > q.min.x && p.min.y < q.max.y && p.max.y > q.min.y && p.min.z < q.max.z && p.max.z > q.min.z)
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var pair in now) Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (!self.gameObject.destroyed && self.gameObject.activeInHierarchy)
                    foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (!mb.destroyed) Call(mb, message, other);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.frame = frame;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { co.done = true; return; }
            float time = Time.scaledTime, unscaled = Time.unscaledTime;
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.ready = () => Time.scaledTime >= time + w.seconds; break;
                case WaitForSecondsRealtime r: co.ready = () => Time.unscaledTime >= unscaled + r.seconds; break;
                case Coroutine inner: co.ready = () => inner.done; break;
                case IEnumerator nested:
                    Coroutine child = StartCoroutine(co.owner, nested);
                    co.ready = () => child.done;
                    break;
                // Any other yielded value, WaitForEndOfFrame included, resumes on the next frame
                // after Update; Unity resumes WaitForEndOfFrame late in the same frame.
                default: co.ready = () => true; break;
            }
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                // Here only destroying the owner or its object stops a coroutine. Unity also stops
                // it when the owner's object is deactivated.
                if (co.owner.destroyed || co.owner.gameObject.destroyed) co.done = true;
                if (co.done || co.frame == frame || !co.ready()) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            // Destroying a prefab is silently skipped here, while Unity refuses to destroy assets
            // and logs an error.
            if ((obj as GameObject)?.isPrefab == true || (obj as Component)?.gameObject.isPrefab == true) return;
            doomed.Add((obj, Time.scaledTime + t));
        }

        static void EndOfFrame()
        {
            var due = doomed.Where(d => d.due <= Time.scaledTime).ToList();
            doomed.RemoveAll(d => d.due <= Time.scaledTime);
            foreach (var d in due) Kill(d.obj);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                g.transform.Detach();
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        // ---- Instantiate and the serializer ----

        internal static Object Instantiate(Object original)
        {
            switch (original)
            {
                case GameObject g: return Clone(g);
                case Component c:
                    var map = new Dictionary<Object, Object>();
                    Clone(c.gameObject, map);
                    return map[c];
                case Material m: return new Material(m) { name = m.name + "(Clone)" };
                // Unity can also instantiate other assets, such as ScriptableObjects; any other
                // type throws here.
                default: throw new ArgumentException("Instantiate: unsupported object " + original);
            }
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map = null)
        {
            map = map ?? new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = Copy(original, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            copy.transform.localScale = original.transform.lossyScale;
            var added = pairs.Select(p => p.to).OfType<MonoBehaviour>().ToList();
            behaviours.AddRange(added);
            if (held != null) held.AddRange(added);
            else added.ForEach(Awake);
            return copy;
        }

        static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var to = new GameObject(from.name, from.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            to.tag = from.tag;
            if (!from.activeSelf) to.SetActive(false);
            map[from] = to;
            map[from.transform] = to.transform;
            pairs.Add((from.transform, to.transform));
            parent?.Adopt(to.transform);
            foreach (Component c in from.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                to.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in from.transform.children) Copy(child.gameObject, to.transform, map, pairs);
            return to;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (t.IsClass && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false));

        static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // Unity's serializer defaults on a new component: null strings, lists, arrays and
        // [Serializable] objects in serialized fields are filled in.
        static void Defaults(object obj, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(obj, Activator.CreateInstance(t));
                else if (depth < 7)
                {
                    // Unity's serializer allows nesting to 10 levels, but here nested objects stop
                    // being filled in at depth 7.
                    object value = New(t);
                    Defaults(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list:
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            if (value.GetType().IsValueType) return value;
            object result = New(value.GetType());
            CopyFields(value, result, map);
            return result;
        }
    }
}
