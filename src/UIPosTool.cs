/*
 * Singleton that converts positions between a 3D world camera, a UI camera and screen space. Each
 * camera-based method uses screen coordinates as the common space and returns Vector3.zero when a
 * required camera is null. The overlay method instead computes offsets from the screen center.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPosTool
{
    private static UIPosTool _instance = new UIPosTool();

    private UIPosTool() { }

    public static UIPosTool instance
    {
        get { return _instance; }
    }


    public Vector3 WorldToUIPos(Camera worldCam,Camera UICam,Vector3 _wpos ,float _depthUI)
    {
        Vector3 tempV3 = Vector3.zero;
        if (worldCam != null && UICam != null)
        {
            // The screen z from WorldToScreenPoint is the distance from worldCam; UICam reuses it
            // as depth before it is replaced by _depthUI.
            tempV3 = worldCam.WorldToScreenPoint(_wpos);
            tempV3 = UICam.ScreenToWorldPoint(tempV3);
            tempV3.z = _depthUI;
        }
        return tempV3;
    }

    /// <summary>
    /// 得到屏幕坐标
    /// 根据特定的深度
    /// 计算出一个世界坐标
    /// 这个世界坐标应该在摄像机的range平面上
    /// </summary>
    /// <param name="UICam"></param>
    /// <param name="_spos"></param>
    /// <param name="_depth"></param>
    /// <returns></returns>
    public Vector3 ScreenToUIWorldPos(Camera UICam, Vector3 _spos, float _depth)
    {
        Vector3 tempV3 = Vector3.zero;
        if (UICam != null)
        {
            tempV3 = UICam.ScreenToWorldPoint(_spos);
            tempV3.z = _depth;
        }
        return tempV3;
    }

    /// <summary>
    /// 把一个世界坐标用ui摄像机
    /// 转化成ui世界坐标然后
    /// 用3D摄像机转化成世界坐标
    /// 需要指定io对象的z值
    /// </summary>
    /// <param name="_nguiWorldPos">The ngui world position.</param>
    /// <param name="specifiedZ">Specified Z.</param>
    public Vector3 UIWorldPosToCamWorldPos(Camera _uiCam, GameObject _uiElem, Camera worldCam, Vector3 _nguiWorldPos, float specifiedZ)
    {
        Vector3 camPos = Vector3.zero;
        if (worldCam != null && _uiCam != null)
        {
            camPos = _uiCam.WorldToScreenPoint(_nguiWorldPos);
            // specifiedZ is a distance in front of worldCam along its view, not a world z
            // coordinate.
            camPos.z = specifiedZ;
            camPos = worldCam.ScreenToWorldPoint(camPos);
        }

        return camPos;
    }
    
    /// <summary>
    /// 只适用于overlay模式下的UI换算
    /// </summary>
    /// <param name="_spos"></param>
    /// <param name="_depth"></param>
    /// <returns></returns>
    public Vector3 ScreenToUIWorldPos_overLay(Vector3 _spos,float _canvasScale, float _depth)
    {
        // Offset from the screen center divided by the canvas scale: at 1920x1080 with scale 2,
        // screen point (1152, 540) gives (96, 0, _depth).
        return new Vector3((_spos.x - Screen.width / 2f)/_canvasScale, (_spos.y - Screen.height / 2f)/_canvasScale, _depth);
    }
}
