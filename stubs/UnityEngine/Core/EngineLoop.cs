// Stand-in for the Unity engine (UnityEngine): the player loop (frame steps, messages by name, activation, destruction, deferred build).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;
        public static Action PhysicsStep, TweenStep, EndFrame;
        public static Action<GameObject> FillHook;
        public static bool QuitRequested;

        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static GameObject s_AssetRoot;
        static bool s_Building;
        static List<GameObject> s_BuildList;
        static HashSet<GameObject> s_BuildSet;
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<(Object obj, double at)> s_Delayed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        // An inactive, hidden root under which loaded prefab templates are parked.
        public static GameObject AssetRoot
        {
            get
            {
                if (!s_AssetRoot)
                {
                    s_AssetRoot = new GameObject("AssetRoot");
                    s_AssetRoot.m_ActiveSelf = false;
                    s_AssetRoot.m_DontDestroyOnLoad = true;
                    if (s_Building) { s_BuildList.Remove(s_AssetRoot); s_BuildSet.Remove(s_AssetRoot); }
                }
                return s_AssetRoot;
            }
        }

        // Every live scene object, active or not, in creation order (prefab templates excluded).
        public static IReadOnlyList<GameObject> AllGameObjects
        {
            get
            {
                var r = new List<GameObject>(s_All.Count);
                foreach (var go in s_All) if (!go.m_Destroyed && !IsAsset(go)) r.Add(go);
                return r;
            }
        }

        internal static bool IsAsset(GameObject go)
        {
            if (s_AssetRoot is null) return false;
            for (var t = go.transform; t != null; t = t.m_Parent) if (t.m_GameObject == s_AssetRoot) return true;
            return false;
        }

        // input: the frame's touches and clicks, sent after physics as Unity's EventSystem sends them in Update.
        public static void Step(Action input = null)
        {
            Time.Advance();
            SceneManager.RunPending();
            for (int n = Time.FixedSteps(); n > 0; n--)
            {
                Hook(PhysicsStep);
                Coroutines.Resume(Coroutines.Wait.FixedUpdate);
            }
            Hook(input);
            var bs = s_Behaviours.ToArray();
            foreach (var mb in bs) if (!mb.m_Started && Ready(mb)) { mb.m_Started = true; Call(mb, "Start"); }
            foreach (var mb in bs) if (mb.m_Started && Ready(mb)) Call(mb, "Update");
            Invokes.Step();
            Coroutines.Resume(Coroutines.Wait.Frame);
            Hook(TweenStep);
            foreach (var mb in bs) if (mb.m_Started && Ready(mb)) Call(mb, "LateUpdate");
            Coroutines.Resume(Coroutines.Wait.EndOfFrame);
            ProcessDestroys();
            Hook(EndFrame);
        }

        static bool Ready(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Enabled && !mb.m_Pending && mb.m_GameObject.activeInHierarchy;

        static void Hook(Action a)
        {
            if (a == null) return;
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        // Runs build with Awake/OnEnable deferred for the objects (and components) it creates, then fills and wakes them.
        public static void Build(Action build)
        {
            // Nested calls just run inside the outer build. Objects and components created during
            // a build get Awake and OnEnable only after the whole build and FillHook have
            // finished. Unity instead calls Awake as soon as a component is added to an active
            // object.
            if (s_Building) { build(); return; }
            var list = s_BuildList = new List<GameObject>();
            s_BuildSet = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
            s_Building = true;
            try
            {
                build();
                if (FillHook != null)
                    for (int i = 0; i < list.Count; i++) if (list[i]) FillHook(list[i]);
            }
            finally
            {
                s_Building = false; s_BuildList = null; s_BuildSet = null;
                foreach (var go in list) foreach (var c in go.m_Components) c.m_Pending = false;
            }
            foreach (var go in list)
            {
                if (!go || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) AwakeAndEnable(mb);
                    if (!go.activeInHierarchy) break;
                }
            }
        }

        internal static void Register(GameObject go)
        {
            s_All.Add(go);
            if (s_Building && s_BuildSet.Add(go)) s_BuildList.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.m_GameObject;
            if (s_Building)
            {
                c.m_Pending = true;
                if (s_BuildSet.Add(go)) s_BuildList.Add(go);
                return;
            }
            if (c is MonoBehaviour mb && go.activeInHierarchy) AwakeAndEnable(mb);
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_EnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (active) ActivateTree(go); else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Pending && !mb.m_Destroyed) AwakeAndEnable(mb);
                if (!go.activeInHierarchy) return;
            }
            foreach (var ch in go.transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf && ch.m_Parent == go.transform && !ch.m_Destroyed) ActivateTree(ch.m_GameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Call(mb, "OnDisable"); }
                Coroutines.StopOwner(mb);
                Invokes.Cancel(mb, null);
            }
            foreach (var ch in go.transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) DeactivateTree(ch.m_GameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Pending || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled && !mb.m_EnableCalled) { mb.m_EnableCalled = true; Call(mb, "OnEnable"); }
            else if (!mb.m_Enabled && mb.m_EnableCalled) { mb.m_EnableCalled = false; Call(mb, "OnDisable"); }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!obj) return;
            if (t > 0f) { s_Delayed.Add((obj, Time.s_Time + t)); return; }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (obj.m_DestroyQueued) return;
            obj.m_DestroyQueued = true;
            s_DestroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            for (int i = s_Delayed.Count - 1; i >= 0; i--)
                if (Time.s_Time >= s_Delayed[i].at - 1e-9) { var o = s_Delayed[i].obj; s_Delayed.RemoveAt(i); QueueDestroy(o, 0f); }
            for (int guard = 0; s_DestroyQueue.Count > 0 && guard < 100; guard++)
            {
                var batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            Sweep();
        }

        static void Sweep()
        {
            s_All.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform _: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: DestroyComponent(c); break;
                default:
                    if (obj is ScriptableObject) { Call(obj, "OnDisable"); Call(obj, "OnDestroy"); }
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy) DeactivateTree(go);
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (var g in tree)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) TearDown(mb);
            foreach (var g in tree)
            {
                foreach (var c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
            Transform t = go.transform;
            if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
        }

        // A destroyed behaviour's coroutines and invokes stop, then it gets OnDestroy if it ever woke.
        static void TearDown(MonoBehaviour mb)
        {
            Coroutines.StopOwner(mb);
            Invokes.Cancel(mb, null);
            if (mb.m_Awoken) Call(mb, "OnDestroy");
        }

        static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var ch in go.transform.m_Children) CollectTree(ch.m_GameObject, into);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Call(mb, "OnDisable"); }
                TearDown(mb);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        // Destroys every root object not marked DontDestroyOnLoad (scene change).
        internal static void DestroySceneObjects(bool includeDontDestroy)
        {
            foreach (var go in s_All.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && go != s_AssetRoot && (includeDontDestroy || !go.m_DontDestroyOnLoad))
                    DestroyNow(go);
            Sweep();
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_Methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) { found = m; break; }
            s_Methods[key] = found;
            return found;
        }

        // Calls a message method by name (any visibility, inherited); an IEnumerator result starts as a coroutine. Returns whether it exists.
        internal static bool Call(object target, string method, params object[] args)
        {
            args ??= Array.Empty<object>();
            var mi = FindMethod(target.GetType(), method, args.Length);
            if (mi == null) return false;
            try
            {
                object r = mi.Invoke(target, args.Length == 0 ? null : args);
                if (r is IEnumerator e && target is MonoBehaviour mb) Coroutines.Start(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }

        // Calls the named method on every enabled MonoBehaviour of go, if go is active in the hierarchy.
        public static void SendMessage(GameObject go, string method, params object[] args)
        {
            // A target with no matching method is skipped silently. Unity's default
            // SendMessageOptions.RequireReceiver logs an error when nothing receives the message.
            if (!go || !go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb && mb.m_Enabled) Call(mb, method, args);
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb && mb.m_GameObject.activeInHierarchy) Call(mb, "OnApplicationPause", paused);
        }

        public static void SendApplicationQuit()
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb && mb.m_GameObject.activeInHierarchy) Call(mb, "OnApplicationQuit");
        }

        // Back to a fresh start (for tests): every scene object destroyed, timers and coroutines dropped, time and quit flag reset.
        public static void Reset()
        {
            DestroySceneObjects(true);
            s_DestroyQueue.Clear(); s_Delayed.Clear();
            Coroutines.s_All.Clear(); Invokes.Clear();
            Time.Reset();
            QuitRequested = false;
            SceneManager.ResetPending();
            PlayerPrefs.Reload();
        }
    }
}
