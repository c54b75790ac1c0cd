/*
 * Provides one shared instance for picking what lies under the pointer: a physics raycast against
 * 3D colliders, and UI graphic raycasts through the GraphicRaycaster on the objects named UIRoot
 * or Canvas_3D. Pointer position comes from the last active touch when any touch exists, otherwise
 * from the mouse. GetRayHitObject takes this position from GetCamScreenPointToRay unless told to
 * use the mouse only. The UI methods look up their scene objects by name on every call, so an
 * EventSystem object and the named canvases must exist whenever they run.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckGuiRaycast
{
    /// <summary>
    /// Created eagerly when the class is first used; the private constructor keeps this the only
    /// instance.
    /// </summary>
    private static CheckGuiRaycast _instance = new CheckGuiRaycast();

    private CheckGuiRaycast()
    {
    }

    public static CheckGuiRaycast Instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// 应该避免使用rayhit碰撞到对象
    /// 这个地方通过射线检测碰撞
    /// 场景中存在大量的碰撞器的时候
    /// 回导致性能问题
    /// 同理对于ui的处理
    /// 大量的ui射线检测 会照成新能问题
    /// </summary>
    /// <param name="_cam"></param>
    /// <param name="_layerMask"></param>
    /// <param name="_onlyMouse"></param>
    /// <returns></returns>
    public GameObject GetRayHitObject(Camera _cam, int _layerMask, bool _onlyMouse = false)
    {
        Ray ray;
        // With _onlyMouse set, touches are ignored even on touch devices.
        if (_onlyMouse)
        {
            ray = _cam.ScreenPointToRay(Input.mousePosition);
        }
        else
        {
            ray = GetCamScreenPointToRay(_cam);
        }
        // 对象信息容器
        RaycastHit hit;
        // 第一个参数为ray信息
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, _layerMask))
        {
            // Physics.Raycast reports only the nearest collider within the layer mask, at
            // unlimited distance; null is returned when nothing is hit.
            return hit.transform.gameObject;
        }
        return null;
    }

    /// <summary>
    /// 不用射线进行碰撞检测，而是直接在ui体系内部检测屏幕点的碰撞对象
    /// 避免使用射线检测碰撞对象
    /// </summary>
    /// <returns></returns>
    public GameObject GetRayHitUIObject(bool _2dUI = true)
    {
        UnityEngine.EventSystems.PointerEventData _eventData = new UnityEngine.EventSystems.PointerEventData(GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>());
        if (Input.touchCount > 0)
        {
            // When several touches are active, each overwrites the previous one, so the last touch
            // index sets the position.
            for (int i = 0; i < Input.touchCount; i++)
            {
                _eventData.pressPosition = Input.GetTouch(i).position;
                _eventData.position = Input.GetTouch(i).position;
            }
        }
        else
        {
            _eventData.pressPosition = Input.mousePosition;
            _eventData.position = Input.mousePosition;
        }

        List<UnityEngine.EventSystems.RaycastResult> _list = new List<UnityEngine.EventSystems.RaycastResult>();
        if (_2dUI)
        {
            // If the named object or its GraphicRaycaster is missing, this chained call fails with
            // a null reference.
            GameObject.Find("UIRoot").GetComponent<UnityEngine.UI.GraphicRaycaster>().Raycast(_eventData, _list);
        }
        else
        {
            GameObject.Find("Canvas_3D").GetComponent<UnityEngine.UI.GraphicRaycaster>().Raycast(_eventData, _list);
        }
        //有多个对象需要拾取
        if (_list.Count > 0)
        {
            //得到鼠标拾取的最后面的第一个对象
            return _list[_list.Count - 1].gameObject;
        }
        return null;
    }

    /// <summary>
    /// Returns true when the pointer is over any graphic on UIRoot, and checks Canvas_3D only when
    /// UIRoot reports no hit; the shared list is still empty at that point, so the final count
    /// reflects Canvas_3D alone.
    /// </summary>
    public bool CheckGuiRaycastObjects()
    {
        UnityEngine.EventSystems.PointerEventData _eventData = new UnityEngine.EventSystems.PointerEventData(GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>());

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                _eventData.pressPosition = Input.GetTouch(i).position;
                _eventData.position = Input.GetTouch(i).position;
            }
        }
        else
        {
            _eventData.pressPosition = Input.mousePosition;
            _eventData.position = Input.mousePosition;
        }

        List<UnityEngine.EventSystems.RaycastResult> _list = new List<UnityEngine.EventSystems.RaycastResult>();
        GameObject.Find("UIRoot").GetComponent<UnityEngine.UI.GraphicRaycaster>().Raycast(_eventData, _list);

        if (_list.Count > 0)
        {
            return true;
        }
        GameObject.Find("Canvas_3D").GetComponent<UnityEngine.UI.GraphicRaycaster>().Raycast(_eventData, _list);
        return (_list.Count > 0);
    }

    /// <summary>
    /// 获得摄像机到射线点的射线
    /// </summary>
    /// <param name="_cam"></param>
    /// <returns></returns>
    public Ray GetCamScreenPointToRay(Camera _cam)
    {
        // Touch positions are 2D, so the z of the point passed to ScreenPointToRay stays 0.
        Vector3 camPos = Vector3.zero;
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                camPos = Input.GetTouch(i).position;
            }
        }
        else
        {
            camPos = Input.mousePosition;
        }
        return _cam.ScreenPointToRay(camPos);
    }
}
