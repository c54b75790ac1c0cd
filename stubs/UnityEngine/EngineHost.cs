// Stand-in only, not part of Unity's API: what a host does for the engine. It supplies the scenes' content and the
// assets that Resources loads, runs the frames and hands in input. The game's own code never calls it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<Object>> s_assets = new Dictionary<string, Func<Object>>();
        static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();

        // 打印显示、隐藏、关闭的对象，界面上设置的文字与播放的声音
        public static bool echo;

        public static bool hasQuit { get; private set; }

        internal static void Echo(string what, GameObject go)
        {
            if (echo && go != null && !go.m_isAsset && !PlayerLoop.IsBuilding)
            {
                Console.WriteLine(what + go.name);
            }
        }

        // 场景内容：加载该场景时运行 build，它新建的对象属于这个场景
        public static void AddScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        // Resources.Load(path) 的内容，第一次加载时构建
        public static void AddAsset(string path, Func<Object> build)
        {
            s_assets[path] = build;
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.s_frameCount++;
            Time.s_deltaTime = deltaTime;
            Time.s_time += deltaTime;
            Input.s_down.UnionWith(s_pressed);
            Input.s_held.UnionWith(s_pressed);
            PlayerLoop.Frame();
            Input.s_held.ExceptWith(s_pressed);
            Input.s_down.Clear();
            Array.Clear(Input.s_mouseDown, 0, 3);
            Input.s_axes.Clear();
            s_pressed.Clear();
            if (Application.s_quitRequested && !hasQuit)
            {
                hasQuit = true;
                PlayerLoop.SendToAll("OnApplicationQuit");
            }
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0f; t < seconds && !hasQuit; t += deltaTime)
            {
                Step(deltaTime);
            }
        }

        // 按下一个键，持续下一帧
        public static void PressKey(KeyCode key)
        {
            s_pressed.Add(key);
        }

        // 按住或松开一个键，直到再次调用
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                Input.s_held.Add(key);
            }
            else
            {
                Input.s_held.Remove(key);
            }
        }

        // 按住或松开鼠标键；按下的那一帧 GetMouseButtonDown 为 true
        public static void SetMouseButton(int button, bool held)
        {
            Input.s_mouseDown[button] = held && !Input.s_mouseHeld[button];
            Input.s_mouseHeld[button] = held;
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.s_mousePosition = position;
        }

        // 轴的值只在下一帧有效，如 "Mouse X"、"Mouse ScrollWheel"
        public static void SetAxis(string axisName, float value)
        {
            Input.s_axes[axisName] = value;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.s_touches = touches;
        }

        // GL 画下的顶点，已乘上当时的矩阵
        public static IList<Vector3> glVertices
        {
            get { return GL.s_vertices.AsReadOnly(); }
        }

        // 像指针一样拖动：开始、拖动 delta、结束，交给最近的带拖动处理的对象
        public static void Drag(GameObject go, Vector2 delta)
        {
            PointerEventData data = new PointerEventData(null) { delta = delta };
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                IBeginDragHandler[] begins = t.GetComponents<IBeginDragHandler>();
                IDragHandler[] drags = t.GetComponents<IDragHandler>();
                IEndDragHandler[] ends = t.GetComponents<IEndDragHandler>();
                if (begins.Length + drags.Length + ends.Length > 0)
                {
                    Array.ForEach(begins, h => h.OnBeginDrag(data));
                    Array.ForEach(drags, h => h.OnDrag(data));
                    Array.ForEach(ends, h => h.OnEndDrag(data));
                    return;
                }
            }
        }

        // 像指针一样点击：对象须激活，带碰撞体时须启用；点击交给它或最近的父对象上的 IPointerClickHandler
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            Collider collider = go.GetComponent<Collider>();
            if (collider != null && !collider.enabled)
            {
                return false;
            }
            PointerEventData data = new PointerEventData(null);
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                IPointerClickHandler[] handlers = t.GetComponents<IPointerClickHandler>();
                if (handlers.Length > 0)
                {
                    foreach (IPointerClickHandler h in handlers)
                    {
                        if (((Behaviour)h).isActiveAndEnabled)
                        {
                            h.OnPointerClick(data);
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        public static void Pause(bool paused)
        {
            PlayerLoop.SendToAll("OnApplicationPause", paused);
        }

        public static void Focus(bool focused)
        {
            PlayerLoop.SendToAll("OnApplicationFocus", focused);
        }

        // 回到开机时的状态：销毁所有对象，时间与输入清零
        public static void Reset()
        {
            PlayerLoop.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            Time.s_time = 0f;
            Time.s_frameCount = 0;
            s_pressed.Clear();
            Input.s_held.Clear();
            Input.s_down.Clear();
            Array.Clear(Input.s_mouseHeld, 0, 3);
            Input.s_axes.Clear();
            Input.s_touches = new Touch[0];
            Input.s_mousePosition = Vector3.zero;
            Application.s_quitRequested = false;
            hasQuit = false;
            GL.s_vertices.Clear();
        }
    }
}
