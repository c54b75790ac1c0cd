using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The cameras and the bounds
public class CameraTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so shared engine state is cleared before each one.
    /// </summary>
    public CameraTests()
    {
        EngineHost.Reset();
    }

    static Vector3 V(float x, float y, float z = 0f) => new Vector3(x, y, z);

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, actual.ToString());

    // 带网格、渲染器与盒子碰撞体的立方体
    static GameObject Box(Vector3 position, float size = 1f)
    {
        GameObject go = new GameObject("box", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
        // Two opposite corners set the mesh bounds: size 2 gives (-1,-1,-1) to (1,1,1), the same
        // box as the collider.
        go.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.one * -size / 2f, Vector3.one * size / 2f } };
        go.GetComponent<BoxCollider>().size = Vector3.one * size;
        go.transform.position = position;
        return go;
    }

    static Camera Cam(Vector3 position)
    {
        Camera cam = new GameObject("cam").AddComponent<Camera>();
        cam.transform.position = position;
        return cam;
    }

    static Touch Finger(float x) => new Touch { position = new Vector2(x, 300f), phase = TouchPhase.Moved };

    // 仰角 30 度、距离 5 环绕原点；每帧 0.5 s，缓动一帧就到位
    static TouchCamera Orbit()
    {
        TouchCamera cam = new GameObject("cam").AddComponent<TouchCamera>();
        cam.target = new GameObject("target").transform;
        cam.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
        // Stepping back 5 along the view direction puts the camera near (0, 2.5, -4.33), facing
        // the target at the origin.
        cam.transform.position = cam.transform.forward * -5f;
        return cam;
    }

    static void Drag(string axis, float value)
    {
        EngineHost.SetTouches(Finger(600f));
        EngineHost.SetAxis(axis, value);
        EngineHost.Step(0.5f);
    }

    static void Pinch(int frames, float step)
    {
        // Plays frames + 1 frames while the finger gap goes from 100 to 100 + frames * step.
        for (int i = 0; i <= frames; i++)
        {
            EngineHost.SetTouches(Finger(600f), Finger(700f + i * step));
            EngineHost.Step(0.5f);
        }
    }

    [Fact]
    public void TouchCameraOrbitsOnADragAndGlidesToASetPointFor2_8Seconds()
    {
        TouchCamera cam = Orbit();
        Drag("Mouse X", 3f);
        // A Mouse X of 3 is expected to add 30 degrees of yaw, keeping pitch 30 and distance 5.
        Near(Quaternion.Euler(30f, 30f, 0f) * Vector3.back * 5f, cam.transform.position);

        Transform point = new GameObject("point").transform;
        point.eulerAngles = V(20, 40);
        EngineHost.SetTouches();
        cam.SetPointObject(point.gameObject);
        for (int i = 0; i < 6; i++)
        {
            point.position += Vector3.up;
            EngineHost.Step(0.5f);
            Near(point.position, cam.transform.position);
        }
        Near(point.eulerAngles, cam.transform.eulerAngles);
        // After 3 s the 2.8 s glide is over, so a jump of the point to height 40 should no longer
        // be followed.
        point.position = V(0, 40);
        EngineHost.Step(0.5f);
        Assert.True(cam.transform.position.y < 20f);
    }

    [Fact]
    public void TouchCameraClampsPitchAndPinchedDistanceAndKeepsAboveTheFloor()
    {
        TouchCamera cam = Orbit();
        Drag("Mouse Y", -20f);
        Near(V(0, 5), cam.transform.position);
        Drag("Mouse Y", 20f);
        Near(V(0, 0.2f, -5), cam.transform.position);
        // A gap going from 100 to 200 takes the distance from 5 to 4; widening to 300 stops at the
        // minimum of 1, and narrowing to 20 stops at the maximum of 10.
        Pinch(2, 50f);
        Assert.Equal(4f, cam.CurrentDistance, 3);
        Pinch(20, 10f);
        Assert.Equal(1f, cam.CurrentDistance, 3);
        Pinch(40, -2f);
        Assert.Equal(10f, cam.CurrentDistance, 3);
    }

    // 相机在 (0,0,-10) 看向原点处边长 2 的盒子，轴心从 Resources 取得
    static MouseOrib Orib(KeyCode key = KeyCode.None)
    {
        // Resetting here lets PanX and ZoomZ build a fresh scene on each call within one test.
        EngineHost.Reset();
        Content.Register();
        Box(Vector3.zero, 2f);
        MouseOrib orib = Cam(V(0, 0, -10)).gameObject.AddComponent<MouseOrib>();
        // This is the screen centre, so the pointer ray runs down the camera axis onto the box.
        EngineHost.SetMousePosition(V(640, 360));
        EngineHost.SetKey(key, true);
        EngineHost.Step();
        return orib;
    }

    // 中键向右拖 100 像素后相机的 x
    static float PanX(KeyCode key)
    {
        MouseOrib orib = Orib(key);
        EngineHost.SetMouseButton(2, true);
        EngineHost.Step();
        EngineHost.SetMousePosition(V(740, 360));
        EngineHost.Step();
        return orib.transform.position.x;
    }

    static float ZoomZ(MouseOrib orib)
    {
        EngineHost.SetAxis("Mouse ScrollWheel", 0.1f);
        EngineHost.Step();
        return orib.transform.position.z;
    }

    [Fact]
    public void MouseOribZoomsToTheHitShowsThePivotAndRotatesAboutIt()
    {
        MouseOrib orib = Orib();
        Renderer marker = orib.Pivot.GetComponent<MeshRenderer>();
        Assert.False(marker.enabled);
        // The ray meets the front face at z -1, which is 9 away; 0.1 × 9 × 0.2 moves the camera
        // 0.18 forward to z -9.82.
        Assert.Equal(-10f + 0.1f * 9f * 0.2f, ZoomZ(orib), 3);
        Near(V(0, 0, -1), orib.Pivot.position);
        Assert.True(marker.enabled);
        EngineHost.Run(2.1f);
        Assert.False(marker.enabled);

        // Dividing by the aspect is meant to turn one unit of Mouse X into 90 degrees: the camera,
        // 8.82 from the pivot at (0,0,-1), swings to (-8.82,0,-1) and faces +x.
        orib.rotateSpeed = 90f / orib.GetComponent<Camera>().aspect;
        EngineHost.SetMouseButton(1, true);
        EngineHost.SetAxis("Mouse X", 1f);
        EngineHost.Step();
        Near(V(-8.82f, 0, -1), orib.transform.position);
        Near(Vector3.right, orib.transform.forward);
    }

    [Fact]
    public void MouseOribPansWithTheDragAndShiftAndControlSetSpeeds()
    {
        // 轴心深度 10 处 100 像素的宽度；默认走一半
        float px = 100f / 720f * 20f * Mathf.Tan(Mathf.PI / 6f);
        // The view height at depth 10 is 2·10·tan 30 ≈ 11.55, so 100 of 720 pixels span about
        // 1.60; the pan runs against the drag, hence the minus.
        Assert.Equal(-0.5f * px, PanX(KeyCode.None), 3);
        Assert.Equal(-2f * px, PanX(KeyCode.LeftShift), 3);
        Assert.Equal(-0.05f * px, PanX(KeyCode.LeftControl), 3);
        // The zoom factors with the hit 9 away are: Shift 0.1 × 9 × 1 = 0.9, and Control 0.1 × 9 ×
        // 0.05 = 0.045.
        Assert.Equal(-10f + 0.9f, ZoomZ(Orib(KeyCode.LeftShift)), 3);
        Assert.Equal(-10f + 0.045f, ZoomZ(Orib(KeyCode.LeftControl)), 3);
    }

    static bool Sees(Camera cam, Vector3 box) => CameraHelp.Instance.IsVisibleFrom(Box(box).GetComponent<Renderer>(), cam);

    [Fact]
    public void CameraHelpSeesInFrontWithinTheSidesAndFromTheNearToTheFarClipPlane()
    {
        Camera cam = Cam(Vector3.zero);
        CameraHelp help = CameraHelp.Instance;
        Assert.True(help.IsAPointInACamera(cam, V(1, 1, 5)));
        Assert.False(help.IsAPointInACamera(cam, V(0, 0, -5)));
        Assert.False(help.IsAPointInACamera(cam, V(10, 0, 5)));
        Assert.True(Sees(cam, V(1, 1, 5)));
        Assert.False(Sees(cam, V(10, 0, 5)));
        Assert.False(help.IsAPointInACamera(cam, V(0, 0, 0.29f)));
        Assert.True(help.IsAPointInACamera(cam, V(0, 0, 0.3f)));
        Assert.True(help.IsAPointInACamera(cam, V(0, 0, 1000)));
        Assert.False(help.IsAPointInACamera(cam, V(0, 0, 1000.5f)));
        // Boxes count on any overlap: the one at 0.7 crosses the near plane at 0.3, the one at
        // -0.3 ends at 0.2, and the one at 1001 starts at 1000.5.
        Assert.True(Sees(cam, V(0, 0, 0.7f)));
        Assert.False(Sees(cam, V(0, 0, -0.3f)));
        Assert.False(Sees(cam, V(0, 0, 1001)));
    }

    [Fact]
    public void UIPosToolConvertsBetweenWorldScreenAndUI()
    {
        Camera world = Cam(V(0, 0, -10));
        Camera ui = Cam(V(0, 0, -100));
        ui.orthographic = true;
        ui.orthographicSize = 360f;
        UIPosTool tool = UIPosTool.instance;
        // At depth 10 the half view of 5.774 units spans 360 pixels, which is 62.354 pixels a
        // unit, so (1, 2) lands at (62.354, 124.708); the UI camera of size 360 maps one pixel to
        // one unit.
        Vector3 onUI = tool.WorldToUIPos(world, ui, V(1, 2), 7f);
        Near(V(62.354f, 124.708f, 7), onUI);
        Near(V(1, 2), tool.UIWorldPosToCamWorldPos(ui, null, world, onUI, 10f));
        // The point (740, 300) is (100, -60) from the centre; the overlay form divides by the
        // scale 2.
        Near(V(100, -60, 3), tool.ScreenToUIWorldPos(ui, V(740, 300), 3f));
        Near(V(50, -30, 3), tool.ScreenToUIWorldPos_overLay(V(740, 300), 2f, 3f));
    }

    [Fact]
    public void CheckGuiRaycastPicksTheNearest3DObjectInTheLayerMask()
    {
        Camera cam = Cam(V(0, 0, -10));
        GameObject near = Box(Vector3.zero);
        GameObject far = Box(V(0, 0, 5));
        // Only the near box leaves layer 0, so all layers give it, layer 0 alone gives the far
        // box, and layer 9 gives nothing.
        near.layer = 8;
        EngineHost.SetMousePosition(V(640, 360));
        CheckGuiRaycast pick = CheckGuiRaycast.Instance;
        Assert.Same(near, pick.GetRayHitObject(cam, ~0));
        Assert.Same(far, pick.GetRayHitObject(cam, 1 << 0));
        Assert.Null(pick.GetRayHitObject(cam, 1 << 9));
        EngineHost.SetTouches(Finger(640f), Finger(0f));
        Assert.Null(pick.GetRayHitObject(cam, ~0));
        Assert.Same(near, pick.GetRayHitObject(cam, ~0, true));
    }

    // 画布上 100x100 的图片，世界坐标即屏幕像素坐标
    static GameObject Picture(string canvas, float x)
    {
        GameObject go = new GameObject("image", typeof(Image));
        go.transform.SetParent((GameObject.Find(canvas) ?? new GameObject(canvas, typeof(GraphicRaycaster))).transform);
        go.transform.position = V(x, 300);
        return go;
    }

    [Fact]
    public void CheckGuiRaycastPicksTheBackUIUnderThePointerOrTheLastTouch()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // The UIRoot pictures overlap from 600 to 650, and the label covers 850 to 950.
        GameObject back = Picture("UIRoot", 600f);
        Picture("UIRoot", 650f);
        GameObject label = Picture("Canvas_3D", 900f);
        CheckGuiRaycast pick = CheckGuiRaycast.Instance;
        EngineHost.SetMousePosition(V(625, 300));
        // Both UIRoot pictures lie under 625, and the first one added is expected; false is
        // expected to leave UIRoot out.
        Assert.Same(back, pick.GetRayHitUIObject());
        Assert.Null(pick.GetRayHitUIObject(false));
        // The last touch, at 900, now decides, and only the label lies there.
        EngineHost.SetTouches(Finger(600f), Finger(900f));
        Assert.Null(pick.GetRayHitUIObject());
        Assert.Same(label, pick.GetRayHitUIObject(false));
        Assert.True(pick.CheckGuiRaycastObjects());
        EngineHost.SetTouches(Finger(300f));
        Assert.False(pick.CheckGuiRaycastObjects());
    }

    [Fact]
    public void BoundsToolMeasuresMeshesRenderersAndUnrotatedModels()
    {
        BoundsTool tool = BoundsTool.Instance;
        GameObject a = Box(V(4, 0), 2f);
        a.transform.localScale = Vector3.one * 3f;
        a.transform.eulerAngles = V(0, 45);
        GameObject b = Box(V(-2, 1));
        // Only positions count: a spans x 3 to 5, and b spans x -2.5 to -1.5 and y 0.5 to 1.5,
        // with scale and rotation left out.
        Bounds meshes = tool.GetModelExBounds_origin_meshes(new[] { a.GetComponent<MeshFilter>(), b.GetComponent<MeshFilter>() }, 1f);
        Near(V(-2.5f, -1, -1), meshes.min);
        Near(V(5, 1.5f, 1), meshes.max);
        Bounds all = tool.GetModelExBounds_world_renders(new[] { a.GetComponent<Renderer>(), b.GetComponent<Renderer>() }, 1f);
        // The side-6 cube turned 45 degrees reaches 3√2 = d along x and z and 3 along y around its
        // centre (4, 0, 0).
        float d = 3f * Mathf.Sqrt(2f);
        Near(V(-2.5f, -3, -d), all.min);
        Near(V(4 + d, 3, d), all.max);

        Transform model = new GameObject("model").transform;
        Box(V(1, 0), 2f).transform.SetParent(model, false);
        Box(V(-1, 1)).transform.SetParent(model, false);
        model.position = V(4, 0);
        model.eulerAngles = V(0, 45);
        // Expected as if the model were unrotated: local x from -1.5 to 2 plus 4 gives 2.5 to 6.
        Bounds actual = tool.GetModelExBounds_regular_actual(model, 1f);
        Near(V(2.5f, -1, -1), actual.min);
        Near(V(6, 1.5f, 1), actual.max);
    }

    [Fact]
    public void BoundsToolExpandsEachBoxAboutItsCentre()
    {
        BoundsTool tool = BoundsTool.Instance;
        Mesh mesh = new Mesh { vertices = new[] { V(1, -1, -1), V(3, 1, 1) } };
        // The vertices give centre (2,0,0) and size 2, doubled to 4; the renderer box of 2 times
        // 1.5 gives 3.
        Assert.Equal(new Bounds(V(2, 0), Vector3.one * 4f), tool.GetModelExBounds_origin_mesh(mesh, 2f));
        Renderer r = Box(V(2, 0), 2f).GetComponent<Renderer>();
        Bounds expected = new Bounds(V(2, 0), Vector3.one * 3f);
        Assert.Equal(expected, tool.GetModelExBounds_world_render(r, 1.5f));
        Assert.Equal(expected, tool.GetModelExBounds_world_renders(new[] { r }, 1.5f));
        Assert.Equal(expected, tool.GetModelExBounds_regular_actual(r.transform, 1.5f));
    }

    [Fact]
    public void BoundsExtensionsBoxPointsAndTellEmptyBoxes()
    {
        Vector3[] points = { V(2, 4, 6), Vector3.zero, V(1, 5, -2) };
        // The points span (0,0,-2) to (2,5,6), which gives centre (1,2.5,2) and size (2,5,8).
        Assert.Equal(new Bounds(V(1, 2.5f, 2), V(2, 5, 8)), points.GetBounds());
        Assert.Equal(points.GetBounds(), points.ToList().GetBounds());
        Assert.True(new Bounds(Vector3.one, Vector3.zero).IsNullOrEmpty());
        Assert.False(new Bounds(Vector3.zero, V(0, 0, 2)).IsNullOrEmpty());
    }

    [Fact]
    public void GLHandlesMakesOneLineMaterialAndDrawsTheTwelveEdgesOfABox()
    {
        _GLHandles gl = _GLHandles.instance;
        gl.CreateLineMaterial();
        Material material = gl.lineMaterial;
        // A second call keeps the live material; a new one is made only after it is destroyed.
        gl.CreateLineMaterial();
        Assert.Same(material, gl.lineMaterial);
        Assert.Equal("Hidden/Internal-Colored", material.shader.name);
        Assert.Equal(HideFlags.HideAndDontSave, material.hideFlags);
        Assert.Equal(new[] { 5, 10, 0, 0 }, new[] { "_SrcBlend", "_DstBlend", "_Cull", "_ZWrite" }.Select(material.GetInt));
        UnityEngine.Object.DestroyImmediate(material);
        gl.CreateLineMaterial();
        Assert.NotSame(material, gl.lineMaterial);

        Transform t = new GameObject("t").transform;
        t.position = V(10, 0);
        t.localScale = Vector3.one * 2f;
        Bounds box = new Bounds(Vector3.zero, Vector3.one * 2f);
        gl.DrawBounds(t, box, Color.green);
        gl.DrawBounds(t, box, Color.green, false);
        // 按世界坐标画的十二条棱长 2、中点离盒心 √2、各不相同；先画的是移到 x=10 并放大 2 倍的同一组线
        IList<Vector3> v = EngineHost.glVertices;
        // Twelve edges of two vertices give 24 per call: indices 0–23 come from the first call and
        // 24–47 from the second.
        Assert.Equal(48, v.Count);
        HashSet<string> edges = new HashSet<string>();
        for (int i = 24; i < 48; i += 2)
        {
            Assert.Equal(2f, Vector3.Distance(v[i], v[i + 1]), 4);
            Assert.Equal(Mathf.Sqrt(2f), (v[i] + v[i + 1]).magnitude / 2f, 4);
            Near(v[i] * 2f + t.position, v[i - 24]);
            // Midpoints serve as keys, so 12 distinct ones mean no edge repeats.
            edges.Add((v[i] + v[i + 1]).ToString());
        }
        Assert.Equal(12, edges.Count);
    }
}
