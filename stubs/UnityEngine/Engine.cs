// Part of the Unity engine stand-in: the player loop behind Host. It keeps the scene's objects,
// sends the lifecycle messages in Unity's order, runs coroutines, Invoke and delayed Destroy, and
// swaps scenes at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        class InvokeEntry { public MonoBehaviour owner; public string method; public float time; }

        static List<GameObject> s_Objects = new List<GameObject>();
        static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();
        static List<Object> s_DestroyQueue = new List<Object>();
        static List<GameObject> s_PendingWake = new List<GameObject>();
        static List<KeyValuePair<int, Func<bool>>> s_Jobs = new List<KeyValuePair<int, Func<bool>>>();
        static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static bool s_InEndOfFrame;
        internal static int s_BuildDepth;
        internal static string s_PendingScene;
        internal static Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>();
        internal static Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();

        // ---- objects ----
        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static IEnumerable<GameObject> SceneObjects() => s_Objects.Where(go => !go.m_Destroyed && !go.m_IsAsset).ToArray();

        static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.m_Transform.m_Children.ToArray())
                foreach (GameObject go in Hierarchy(child.m_GameObject)) yield return go;
        }

        internal static int ExecutionOrder(Type type) =>
            ((DefaultExecutionOrder)type.GetCustomAttributes(typeof(DefaultExecutionOrder), true).FirstOrDefault())?.order ?? 0;

        internal static Component CreateComponent(GameObject go, Type type)
        {
            var c = (Component)Serialization.Create(type);
            Serialization.FillDefaults(c, 0);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                mb.m_Order = ExecutionOrder(type);
                s_Behaviours.Add(mb);
            }
            return c;
        }

        internal static void MarkAsset(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root)) go.m_IsAsset = true;
            s_PendingWake.Remove(root);
        }

        // ---- lifecycle ----
        internal static void Wake(GameObject root)
        {
            if (root.m_IsAsset) return;
            if (s_BuildDepth > 0) { if (!s_PendingWake.Contains(root)) s_PendingWake.Add(root); return; }
            WakeAll(new[] { root });
        }

        internal static void EndBuild()
        {
            if (--s_BuildDepth > 0) return;
            var roots = s_PendingWake.ToArray();
            s_PendingWake.Clear();
            WakeAll(roots);
        }

        // Components that wake together get Awake then OnEnable each, in DefaultExecutionOrder order.
        static void WakeAll(IEnumerable<GameObject> roots)
        {
            var list = roots.Where(r => !r.m_Destroyed && !r.m_IsAsset && r.activeInHierarchy)
                .SelectMany(Hierarchy).Distinct().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.m_Components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour mb in list.OrderBy(m => m.m_Order).ToList())
            {
                if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
                if (!mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    CallMessage(mb, "Awake");
                }
                SendEnable(mb);
            }
        }

        static void SendEnable(MonoBehaviour mb)
        {
            if (!mb.m_Enabled || mb.m_EnableSent || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            mb.m_EnableSent = true;
            CallMessage(mb, "OnEnable");
            if (!mb.m_Started && !s_PendingStart.Contains(mb)) s_PendingStart.Add(mb);
        }

        static void SendDisable(MonoBehaviour mb)
        {
            if (!mb.m_EnableSent) return;
            mb.m_EnableSent = false;
            CallMessage(mb, "OnDisable");
        }

        internal static void HierarchyActivityChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || go.m_IsAsset) return;
            if (now) { Wake(go); return; }
            foreach (GameObject g in Hierarchy(go).Where(g => g.m_ActiveSelf || g == go))
                foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>())
                {
                    SendDisable(mb);
                    StopCoroutine(mb, null, null);
                }
        }

        internal static void ParentChanged(GameObject go, bool was)
        {
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null && parent.m_GameObject.m_IsAsset && !go.m_IsAsset) MarkAsset(go);
            HierarchyActivityChanged(go, was);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is not MonoBehaviour mb || b.m_GameObject.m_IsAsset) return;
            if (!mb.m_Enabled) { SendDisable(mb); return; }
            if (!mb.m_Awoken || s_BuildDepth > 0) { Wake(mb.m_GameObject); return; }
            SendEnable(mb);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (s_Methods.TryGetValue(key, out var cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return s_Methods[key] = found;
        }

        internal static object CallMessage(object target, string name)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null) return null;
            try { return method.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t > 0f) s_DelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                var behaviours = all.SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour mb in behaviours) SendDisable(mb);
                foreach (MonoBehaviour mb in behaviours) if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components) Forget(c);
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
            }
            else if (obj is Component c && c is not Transform)
            {
                if (c is MonoBehaviour mb)
                {
                    SendDisable(mb);
                    if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                }
                Forget(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is not MonoBehaviour mb) return;
            StopCoroutine(mb, null, null);
            CancelInvoke(mb, null);
            s_Behaviours.Remove(mb);
            s_PendingStart.Remove(mb);
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateInstance(so.GetType(), JsonUtility.ToJson(so));
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).m_GameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src) Serialization.CopyFields(src, pair.Value, map, 0);
            clone.name = source.name + "(Clone)";
            if (parent != null)
            {
                clone.m_Transform.m_Parent = parent;
                parent.m_Children.Add(clone.m_Transform);
                if (parent.m_GameObject.m_IsAsset) MarkAsset(clone);
            }
            if (position.HasValue)
            {
                clone.m_Transform.position = position.Value;
                clone.m_Transform.rotation = rotation.Value;
            }
            else if (parent == null || worldSpace)
            {
                clone.m_Transform.position = source.m_Transform.position;
                clone.m_Transform.rotation = source.m_Transform.rotation;
            }
            Wake(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = source.m_Transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.m_Components.Where(c => !c.m_Destroyed))
                map[c] = c is Transform ? go.m_Transform : CreateComponent(go, c.GetType());
            foreach (Transform child in source.m_Transform.m_Children)
            {
                GameObject childClone = CloneTree(child.m_GameObject, map);
                childClone.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(childClone.m_Transform);
            }
            return go;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner && (co == null || c == co) && (routine == null || c.m_Routine == routine))
                    Finish(c);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.m_Wait = y;
                co.m_ResumeFrame = Time.frameCount + 1;
                switch (y)
                {
                    case WaitForSeconds w: co.m_ResumeTime = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: if (!s_InEndOfFrame) co.m_ResumeFrame = Time.frameCount; return;
                    case Coroutine c: if (c.m_Done) continue; return;
                    case IEnumerator e: co.m_Stack.Push(e); continue;
                    default: return;
                }
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.m_Wait is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= co.m_ResumeFrame;
            if (endOfFrame) return false;
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return Time.time + 1e-5f >= co.m_ResumeTime && Time.frameCount >= co.m_ResumeFrame;
                case Coroutine c: return c.m_Done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount >= co.m_ResumeFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            s_InEndOfFrame = false;
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time });

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            s_Invokes.Any(i => i.owner == (object)owner && i.method == method);

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            s_Invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.Where(i => Time.time + 1e-5f >= i.time).ToArray())
            {
                if (!s_Invokes.Remove(entry) || entry.owner.m_Destroyed) continue;
                CallMessage(entry.owner, entry.method);
            }
        }

        // ---- jobs of the outside services ----
        // A service that answers later (the store's initialisation, a web request's completion)
        // adds a job: it runs on the main thread once a frame, from the frame after it was added,
        // until it returns true.
        internal static void AddJob(Func<bool> job) => s_Jobs.Add(new KeyValuePair<int, Func<bool>>(Time.frameCount, job));

        static void RunJobs()
        {
            foreach (var job in s_Jobs.ToArray())
                if (job.Key < Time.frameCount && job.Value()) s_Jobs.Remove(job);
        }

        // ---- frame ----
        static void RunStarts()
        {
            for (int pass = 0; pass < 10 && s_PendingStart.Count > 0; pass++)
            {
                var ready = s_PendingStart.Where(mb => mb.isActiveAndEnabled).OrderBy(mb => mb.m_Order).ToList();
                if (ready.Count == 0) return;
                foreach (MonoBehaviour mb in ready)
                {
                    if (!s_PendingStart.Remove(mb) || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    if (CallMessage(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.Where(m => m.m_Started).OrderBy(m => m.m_Order).ToList())
                if (mb.isActiveAndEnabled && FindMethod(mb.GetType(), message) != null) CallMessage(mb, message);
        }

        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            RunStarts();
            // This frame sends Update and LateUpdate but no FixedUpdate, unlike Unity's player
            // loop.
            Send("Update");
            RunJobs();
            RunInvokes();
            RunCoroutines(false);
            Send("LateUpdate");
            RunCoroutines(true);
            foreach (var pair in s_DelayedDestroy.Where(p => Time.time + 1e-5f >= p.Value).ToArray())
            {
                s_DelayedDestroy.Remove(pair);
                Destroy(pair.Key, 0f);
            }
            while (s_DestroyQueue.Count > 0)
            {
                Object obj = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                LoadScene(scene);
            }
            Input.EndFrame();
        }

        // Unloads every object not kept by DontDestroyOnLoad, lets the host put the scene's objects
        // in, wakes them together and raises sceneLoaded.
        internal static void LoadScene(string name)
        {
            foreach (GameObject go in SceneObjects().Where(g => g.m_Transform.m_Parent == null && !g.m_DontDestroyOnLoad))
                DestroyNow(go);
            SceneManagement.SceneManager.SetActive(name);
            s_BuildDepth++;
            try { if (s_SceneBuilders.TryGetValue(name, out var build)) build(); }
            finally { EndBuild(); }
            SceneManagement.SceneManager.RaiseLoaded();
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.Where(m => m.m_Awoken).ToList())
                CallMessage(mb, "OnApplicationQuit");
        }

        internal static void DestroyAll()
        {
            foreach (GameObject go in s_Objects.Where(g => g.m_Transform.m_Parent == null).ToList()) DestroyNow(go);
        }
    }
}
