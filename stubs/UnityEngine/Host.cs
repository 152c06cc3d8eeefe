// The host-side entry of the engine stand-in: the one thing here that Unity does not have. The
// example and the tests use it to play the engine's part: put a scene's objects in, register
// prefabs at a Resources path, step frames, give input and clicks, and reset between runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        public const float DefaultFrame = 1f / 60f;

        public static string ActiveScene => SceneManager.GetActiveScene().name;
        public static IReadOnlyList<string> OpenedUrls => Application.s_OpenedUrls;
        public static bool QuitRequested => Application.s_QuitRequested;

        // Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame, destroys, scene load.
        public static void Frame(float deltaTime = DefaultFrame) => Engine.Frame(deltaTime);

        public static void Run(float seconds, float deltaTime = DefaultFrame)
        {
            for (int i = 0, n = (int)Math.Ceiling(seconds / deltaTime - 1e-4); i < n; i++) Engine.Frame(deltaTime);
        }

        // Steps frames until the condition holds; false if it did not within maxSeconds of game time.
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f, float deltaTime = DefaultFrame)
        {
            for (float t = 0f; t <= maxSeconds; t += deltaTime)
            {
                if (condition()) return true;
                Engine.Frame(deltaTime);
            }
            return condition();
        }

        // Objects made inside build wake together when it returns, as a scene's objects do on load.
        public static void Build(Action build)
        {
            Engine.s_BuildDepth++;
            try { build(); }
            finally { Engine.EndBuild(); }
        }

        public static void RegisterScene(string name, Action build) => Engine.s_SceneBuilders[name] = build;

        // Builds a prefab asset at Resources/<path>: it is never in the scene and never wakes.
        public static GameObject RegisterPrefab(string path, Func<GameObject> build)
        {
            GameObject prefab = null;
            Build(() => RegisterPrefab(path, prefab = build()));
            return prefab;
        }

        // Makes an object that has not woken (made inside Build) a prefab asset at Resources/<path>.
        public static void RegisterPrefab(string path, Object asset)
        {
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go != null) Engine.MarkAsset(go);
            Engine.s_Prefabs[path] = asset;
        }

        // An imported sound file at Resources/<path>: a blank clip of the given length.
        public static void RegisterClip(string path, float length) =>
            RegisterPrefab(path, new AudioClip { name = System.IO.Path.GetFileName(path), length = length });

        // Starts the player: [RuntimeInitializeOnLoadMethod] methods, then the first scene.
        public static void Boot(string firstScene)
        {
            var methods = GameAssemblies().SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => (method: m, attribute: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(p => p.attribute != null).ToList();
            foreach (var p in methods.Where(p => p.attribute.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)) p.method.Invoke(null, null);
            Engine.LoadScene(firstScene);
            foreach (var p in methods.Where(p => p.attribute.loadType == RuntimeInitializeLoadType.AfterSceneLoad)) p.method.Invoke(null, null);
        }

        static IEnumerable<Assembly> GameAssemblies()
        {
            var seen = new Dictionary<string, Assembly>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                string name = a.GetName().Name;
                if (seen.ContainsKey(name) || IsFramework(name)) continue;
                seen[name] = a;
                foreach (AssemblyName reference in a.GetReferencedAssemblies())
                    if (!IsFramework(reference.Name) && !seen.ContainsKey(reference.Name)) queue.Enqueue(Assembly.Load(reference));
            }
            return seen.Values;
        }

        static bool IsFramework(string name) =>
            name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("xunit") || name.StartsWith("testhost") || name == "netstandard" || name == "mscorlib";

        // The names behind Animator.StringToHash, kept over Reset since scripts hash them once.
        internal static Dictionary<int, string> s_AnimatorHashes = new Dictionary<int, string>();
        static Dictionary<FieldInfo, object> s_Initial = new Dictionary<FieldInfo, object>();
        static HashSet<Assembly> s_Snapshots = new HashSet<Assembly>();

        // Tears the scene down and reloads the domain: every static field of the stand-ins and of
        // the given assemblies goes back to the value it had at the first Reset, as on a fresh
        // start of the player. A readonly static keeps its object, refilled if it is a collection.
        public static void Reset(params Assembly[] assemblies)
        {
            Engine.DestroyAll();
            foreach (Assembly assembly in assemblies.Prepend(typeof(Host).Assembly).Distinct())
            {
                var fields = assembly.GetTypes().Where(t => !t.ContainsGenericParameters && t != typeof(Host))
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral).ToList();
                if (s_Snapshots.Add(assembly))
                {
                    foreach (FieldInfo f in fields) s_Initial[f] = Copy(f.GetValue(null));
                    continue;
                }
                foreach (FieldInfo f in fields)
                {
                    object initial = Copy(s_Initial[f]);
                    if (!f.IsInitOnly) f.SetValue(null, initial);
                    else if (f.GetValue(null) is System.Collections.IList list && !list.IsFixedSize)
                    {
                        list.Clear();
                        foreach (object item in (System.Collections.IList)initial) list.Add(item);
                    }
                    else if (f.GetValue(null) is System.Collections.IDictionary dictionary)
                    {
                        dictionary.Clear();
                        foreach (System.Collections.DictionaryEntry entry in (System.Collections.IDictionary)initial) dictionary.Add(entry.Key, entry.Value);
                    }
                }
                // A written-out static constructor runs again, as it does on a fresh start (reflection
                // will not run it twice, so it is called from emitted code).
                foreach (Type t in assembly.GetTypes())
                    if (t.TypeInitializer != null && !t.ContainsGenericParameters && (t.Attributes & TypeAttributes.BeforeFieldInit) == 0)
                    {
                        var call = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, t, true);
                        var il = call.GetILGenerator();
                        il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
                        il.Emit(System.Reflection.Emit.OpCodes.Ret);
                        ((Action)call.CreateDelegate(typeof(Action)))();
                    }
            }
        }

        static object Copy(object value)
        {
            switch (value)
            {
                case null: return null;
                case System.Collections.IDictionary dictionary:
                    var copy = (System.Collections.IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (System.Collections.DictionaryEntry entry in dictionary) copy.Add(entry.Key, entry.Value);
                    return copy;
                case System.Collections.IList _: return Serialization.CopyValue(value, null, 0);
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || value is Object) return value;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>))
            {
                object set = Activator.CreateInstance(t);
                foreach (object item in (System.Collections.IEnumerable)value) t.GetMethod("Add").Invoke(set, new[] { item });
                return set;
            }
            return Serialization.IsSerializableType(t) ? Serialization.CopyValue(value, null, 0) : value;
        }

        // ---- input ----
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetMouse(Vector3 position) => Input.mousePosition = position;
        public static void SetMouseButton(int button, bool pressed) => Input.SetMouseButton(button, pressed);
        public static void SetKey(KeyCode key, bool pressed) => Input.SetKey(key, pressed);
        public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);

        // A tap on the object as a user makes it: the nearest object up the hierarchy that handles
        // clicks gets it, and only while it is active.
        public static void Click(GameObject target) => Send<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e), new PointerEventData());

        public static void PointerEnter(GameObject target) => Send<IPointerEnterHandler>(target, (h, e) => h.OnPointerEnter(e), new PointerEventData());

        // A drag from the object to position, released over the hovered objects.
        public static void Drag(GameObject source, Vector2 position, params GameObject[] hovered)
        {
            var data = new PointerEventData { position = position, hovered = hovered.ToList() };
            Send<IBeginDragHandler>(source, (h, e) => h.OnBeginDrag(e), data);
            Send<IDragHandler>(source, (h, e) => h.OnDrag(e), data);
            Send<IEndDragHandler>(source, (h, e) => h.OnEndDrag(e), data);
        }

        static void Send<T>(GameObject target, Action<T, PointerEventData> call, PointerEventData data) where T : class
        {
            if (target == null || !target.activeInHierarchy) return;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<T>().Where(h => h is not Behaviour b || b.isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                data.pointerPress = t.gameObject;
                foreach (T handler in handlers) call(handler, data);
                return;
            }
        }
    }
}
