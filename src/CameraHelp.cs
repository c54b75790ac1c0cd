/*
 * Tests whether a world point or a renderer can be seen by a camera. The point test maps the point
 * into viewport space and then checks its depth; the renderer test checks the renderer's world box
 * against the camera's frustum planes.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 相机 辅助功能
/// </summary>
public class CameraHelp
{
    private static CameraHelp _instance = new CameraHelp();
    public CameraHelp() { }
    public static CameraHelp Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// 是否相机的视距中
    /// </summary>
    public bool IsAPointInACamera(Camera cam, Vector3 wordPos)
    {
        Vector3 viewPos = cam.WorldToViewportPoint(wordPos);
        // Rect.Contains looks only at x and y, so this is just the 0..1 screen-area check, and
        // depth is tested on its own below.
        bool isInViewport = new Rect(0, 0, 1, 1).Contains(viewPos);
       
        bool itInFront = false;
        if (viewPos.z >= cam.nearClipPlane && viewPos.z <= cam.farClipPlane)
        {
            itInFront = true;
        }

        return isInViewport && itInFront;
    }

    /// <summary>
    /// 是否相机的视距中
    /// </summary>
    public bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}
