// Stand-in for the Unity engine (not Unity's code): loading scenes, whose content the host supplies through EngineHost.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        readonly SceneData m_data;

        internal Scene(SceneData data)
        {
            m_data = data;
        }

        public string name
        {
            get { return m_data == null ? null : m_data.name; }
        }
    }

    public static class SceneManager
    {
        sealed class PendingLoad
        {
            internal AsyncOperation op;
            internal string name;
            internal LoadSceneMode mode;
            internal float step;
        }

        static readonly List<PendingLoad> s_pending = new List<PendingLoad>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // 异步加载：progress 每帧前进 0.1，到 0.9 后的下一帧激活场景
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Queue(sceneName, mode, 0.1f);
        }

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode, float step)
        {
            if (!EngineHost.s_scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            PendingLoad load = new PendingLoad { op = new AsyncOperation(), name = sceneName, mode = mode, step = step };
            s_pending.Add(load);
            return load.op;
        }

        internal static void Advance()
        {
            foreach (PendingLoad load in s_pending.ToArray())
            {
                if (load.op.m_progress < 0.9f - 0.0001f && load.step < 1f)
                {
                    load.op.m_progress = Mathf.Min(0.9f, load.op.m_progress + load.step);
                    continue;
                }
                s_pending.Remove(load);
                Scene scene = new Scene(PlayerLoop.LoadScene(load.name, EngineHost.s_scenes[load.name], load.mode == LoadSceneMode.Additive));
                load.op.m_progress = 1f;
                load.op.m_isDone = true;
                if (sceneLoaded != null)
                {
                    sceneLoaded(scene, load.mode);
                }
            }
        }

        internal static void Reset()
        {
            s_pending.Clear();
        }
    }
}
