/*
 * Passes the UGUI event system's calls for pointer click, drag begin and drag end on its
 * GameObject to public delegates that receive that object, and the drag delegates also receive the
 * event data. An unset delegate makes its event do nothing. Get returns the listener already on an
 * object or adds one, so repeated Get calls on an object share the same listener.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UGUI事件监听：点击和拖拽由事件系统回调
/// </summary>
public class UGUIEventTriggerListener : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IEndDragHandler
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void DragDelegate(GameObject go, PointerEventData eventData);

    /// <summary>
    /// Assigning with =, as the tip boards do, replaces any click handler set earlier on the same
    /// object.
    /// </summary>
    public VoidDelegate onClick;
    public DragDelegate OnBenginDrag;
    public DragDelegate OnEndDraging;

    /// <summary>
    /// 获取对象上的监听，没有则添加
    /// </summary>
    public static UGUIEventTriggerListener Get(GameObject go)
    {
        UGUIEventTriggerListener listener = go.GetComponent<UGUIEventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UGUIEventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (OnBenginDrag != null)
        {
            OnBenginDrag(gameObject, eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnEndDraging != null)
        {
            OnEndDraging(gameObject, eventData);
        }
    }
}
