// Stand-in for the Unity engine (not Unity's code): the player loop that sends the messages, runs coroutines and invokes,
// destroys objects at the end of the frame and keeps the scenes. EngineHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal string name;
        internal bool isLoaded = true;
    }

    internal static class PlayerLoop
    {
        internal static readonly SceneData s_dontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
        internal static SceneData s_activeScene = new SceneData { name = "Untitled" };
        static SceneData s_loadingScene;
        static int s_building;
        static bool s_buildingAsset;
        static bool s_endOfFrame;

        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();

        sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time;
            internal float repeat;
        }

        // ---- 对象登记 ----
        internal static bool IsBuilding
        {
            get { return s_building > 0; }
        }

        internal static void BeginBuild(bool asset)
        {
            s_building++;
            s_buildingAsset = asset;
        }

        internal static void EndBuild()
        {
            s_building--;
            s_buildingAsset = false;
        }

        internal static void OnCreated(GameObject go)
        {
            if (s_buildingAsset)
            {
                go.m_isAsset = true;
                return;
            }
            go.m_scene = s_loadingScene ?? s_activeScene;
            s_roots.Add(go);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.m_isAsset)
            {
                s_roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_roots.Remove(go);
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_roots)
            {
                if (!go.m_destroyed && go.m_scene.isLoaded)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        internal static void Register(Behaviour b)
        {
            if (!b.gameObject.m_isAsset)
            {
                s_behaviours.Add(b);
            }
        }

        internal static List<Behaviour> LiveBehaviours()
        {
            return s_behaviours.FindAll(b => !b.m_destroyed);
        }

        static bool Runs(Behaviour b)
        {
            return !b.m_destroyed && b.m_awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        // ---- 消息：在最派生的类上查找，私有的也算 ----
        static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (s_messages.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_messages[key] = found;
            return found;
        }

        internal static object Send(Behaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMessage(b.GetType(), name, args.Length);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return null;
        }

        internal static void AwakeAndEnable(Behaviour b)
        {
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.m_destroyed && b.gameObject.activeInHierarchy)
            {
                Send(b, "OnEnable");
            }
        }

        // 激活一个层级：未唤醒的先 Awake，再 OnEnable
        internal static void Activate(GameObject go)
        {
            if (go.m_isAsset || !go.activeInHierarchy || go.m_destroyed)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Behaviour && !c.m_destroyed && go.activeInHierarchy)
                {
                    AwakeAndEnable((Behaviour)c);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.m_awoken && b.enabled && !b.m_destroyed)
                {
                    Send(b, "OnDisable");
                }
                if (c is MonoBehaviour)
                {
                    // 对象隐藏时它的协程停止
                    s_coroutines.ForEach(co => co.m_done |= ReferenceEquals(co.m_owner, c));
                }
            }
        }

        internal static void OnActiveChanged(GameObject go, bool nowActive)
        {
            if (IsBuilding || go.m_isAsset)
            {
                return;
            }
            if (nowActive)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        // ---- 协程 ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }


        // 运行到下一个 yield，并记下要等待什么
        static void Step(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_done = true;
                    return;
                }
                if (c.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0)
                    {
                        c.m_done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.m_stack.Push((IEnumerator)y);
                    continue;
                }
                c.m_wait = y;
                c.m_frame = Time.frameCount;
                c.m_until = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).m_Seconds : 0f;
                c.m_endOfFrame = y is WaitForEndOfFrame;
                c.m_eofFrame = s_endOfFrame ? Time.frameCount + 1 : Time.frameCount;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            object y = c.m_wait;
            if (c.m_endOfFrame)
            {
                return s_endOfFrame && Time.frameCount >= c.m_eofFrame;
            }
            if (s_endOfFrame || Time.frameCount <= c.m_frame)
            {
                return false;
            }
            if (y is WaitForSeconds)
            {
                return Time.time >= c.m_until;
            }
            if (y is AsyncOperation)
            {
                return ((AsyncOperation)y).isDone;
            }
            if (y is WWW)
            {
                return ((WWW)y).isDone;
            }
            if (y is Coroutine)
            {
                return ((Coroutine)y).m_done;
            }
            // Any other yielded value, WaitForFixedUpdate included, resumes on the next frame
            // here, while Unity resumes WaitForFixedUpdate after the next physics step.
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done)
                {
                    continue;
                }
                if (c.m_owner.m_destroyed)
                {
                    c.m_done = true;
                    continue;
                }
                if (Ready(c))
                {
                    Step(c);
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (FindMessage(owner.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in s_invokes.ToArray())
            {
                if (i.owner.m_destroyed)
                {
                    s_invokes.Remove(i);
                    continue;
                }
                if (Time.time < i.time || !s_invokes.Contains(i))
                {
                    continue;
                }
                if (i.repeat > 0f)
                {
                    i.time += i.repeat;
                }
                else
                {
                    s_invokes.Remove(i);
                }
                Send(i.owner, i.method);
            }
        }

        // ---- 销毁 ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (!go.m_isAsset && go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                DestroyHierarchy(go);
                if (go.transform.m_parent != null)
                {
                    go.transform.m_parent.m_children.Remove(go.transform);
                }
                s_roots.Remove(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                Behaviour b = c as Behaviour;
                if (b != null && b.m_awoken && b.enabled && c.gameObject.activeInHierarchy)
                {
                    Send(b, "OnDisable");
                }
                c.m_destroyed = true;
                if (!ReferenceEquals(b, null) && b.m_awoken)
                {
                    Send(b, "OnDestroy");
                }
                c.gameObject.m_components.Remove(c);
                return;
            }
            obj.m_destroyed = true;
        }

        static void DestroyHierarchy(GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                DestroyHierarchy(child.gameObject);
            }
            go.m_destroyed = true;
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
                Behaviour b = c as Behaviour;
                if (!ReferenceEquals(b, null) && b.m_awoken)
                {
                    Send(b, "OnDestroy");
                }
            }
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in s_toDestroy.ToArray())
            {
                if (Time.time >= d.Value)
                {
                    s_toDestroy.Remove(d);
                    DestroyNow(d.Key);
                }
            }
        }

        // ---- 场景 ----
        internal static SceneData LoadScene(string sceneName, Action build, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject root in s_roots.ToArray())
                {
                    if (root.m_scene != s_dontDestroyScene)
                    {
                        DestroyNow(root);
                    }
                }
                s_roots.RemoveAll(r => r.m_destroyed);
                s_activeScene.isLoaded = false;
            }
            SceneData scene = new SceneData { name = sceneName };
            if (!additive)
            {
                s_activeScene = scene;
            }
            s_loadingScene = scene;
            BeginBuild(false);
            try
            {
                build();
            }
            finally
            {
                EndBuild();
                s_loadingScene = null;
            }
            foreach (GameObject root in s_roots.ToArray())
            {
                if (root.m_scene == scene)
                {
                    Activate(root);
                }
            }
            return scene;
        }

        // ---- 一帧 ----
        internal static void Frame()
        {
            // Frame sends no FixedUpdate, whereas Unity's loop runs zero or more fixed-timestep
            // FixedUpdate passes ahead of Update.
            s_endOfFrame = false;
            SceneManagement.SceneManager.Advance();
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (Runs(b) && !b.m_started)
                {
                    b.m_started = true;
                    object r = Send(b, "Start");
                    if (r is IEnumerator && b is MonoBehaviour)
                    {
                        StartCoroutine((MonoBehaviour)b, (IEnumerator)r);
                    }
                }
            }
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (Runs(b) && b.m_started)
                {
                    Send(b, "Update");
                }
            }
            RunInvokes();
            RunCoroutines();
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (Runs(b) && b.m_started)
                {
                    Send(b, "LateUpdate");
                }
            }
            RunDestroys();
            s_endOfFrame = true;
            RunCoroutines();
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (!b.m_destroyed && b.m_awoken && b.gameObject.activeInHierarchy)
                {
                    Send(b, message, args);
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                DestroyNow(root);
            }
            s_roots.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_toDestroy.Clear();
            s_activeScene = new SceneData { name = "Untitled" };
        }
    }
}
