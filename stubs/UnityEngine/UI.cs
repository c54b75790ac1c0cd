// Stand-in for the Unity engine's UI, event system and events (not Unity's code): graphics that are not drawn, a text measure,
// a raycaster that hit-tests the rectangles of active graphics, and pointer events delivered by the host.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_calls.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, while Unity's event data keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int depth;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;
        public int fontSize = 14;

        // 替身把界面上设置的文字打印出来
        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                if (EngineHost.echo && !PlayerLoop.IsBuilding)
                {
                    Console.WriteLine("[text] " + name + ": " + m_Text);
                }
            }
        }

        // 全角字符一个字号宽，其余半个字号宽；每行一个字号高
        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in m_Text.Split('\n'))
                {
                    float w = 0f;
                    foreach (char ch in line)
                    {
                        w += ch >= 0x2E80 ? fontSize : fontSize * 0.5f;
                    }
                    widest = Mathf.Max(widest, w);
                }
                return widest;
            }
        }

        public float preferredHeight
        {
            get { return m_Text.Split('\n').Length * fontSize; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
    }

    public class Button : Selectable
    {
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : Events.UnityEvent<float>
        {
        }

        float m_Value;
        [NonSerialized] ScrollEvent m_OnValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        // 1 为顶部，0 为底部
        public float value
        {
            get { return m_Value; }
            set
            {
                m_Value = Mathf.Clamp01(value);
                // Fires even when the clamped value is unchanged, while Unity's Scrollbar skips
                // the event when the value stays the same.
                m_OnValueChanged.Invoke(m_Value);
            }
        }
    }

    // 竖直滚动：内容的轴心在顶部，顶部时 content 的 y 为 0，向下滚动时 y 增大；视口是自身的 RectTransform
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        public class ScrollRectEvent : Events.UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public Scrollbar verticalScrollbar;
        [NonSerialized] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        float hiddenHeight
        {
            get { return Mathf.Max(0f, content.sizeDelta.y - ((RectTransform)transform).sizeDelta.y); }
        }

        void OnEnable()
        {
            if (verticalScrollbar != null)
            {
                verticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
            }
        }

        void OnDisable()
        {
            if (verticalScrollbar != null)
            {
                verticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
            }
        }

        void SetVerticalNormalizedPosition(float value)
        {
            Vector3 p = content.localPosition;
            content.localPosition = new Vector3(p.x, (1f - value) * hiddenHeight, p.z);
            m_OnValueChanged.Invoke(new Vector2(0f, value));
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Moves by the raw drag delta with no limit or elasticity and leaves the scrollbar
            // untouched, unlike Unity's ScrollRect, which bounds the content by its movement type
            // and updates the bar.
            content.localPosition += new Vector3(0f, eventData.delta.y, 0f);
            float hidden = hiddenHeight;
            m_OnValueChanged.Invoke(new Vector2(0f, hidden > 0f ? 1f - content.localPosition.y / hidden : 1f));
        }

        public void GraphicUpdateComplete()
        {
        }
    }

    public class CanvasScaler : UIBehaviour
    {
    }

    // 屏幕空间的画布：元素的世界坐标就是屏幕像素坐标，结果从最上层到最下层排列
    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                RectTransform rt = g.rectTransform;
                if (!g.enabled || !g.raycastTarget || rt == null)
                {
                    continue;
                }
                Vector3 scale = rt.lossyScale;
                Vector2 size = new Vector2(rt.sizeDelta.x * scale.x, rt.sizeDelta.y * scale.y);
                Vector3 p = rt.position;
                // The hit box is centred on the transform position with sizeDelta times
                // lossyScale, so pivots and anchors are ignored, unlike Unity's rect tests; depth
                // is only the index among the child graphics.
                if (new Rect(p.x - size.x / 2f, p.y - size.y / 2f, size.x, size.y).Contains(eventData.position))
                {
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, depth = i });
                }
            }
        }
    }
}
