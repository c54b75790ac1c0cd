/*
 * A free-look camera controller for the object that carries the Camera. Right-drag orbits around a
 * pivot object, middle-drag pans, and the scroll wheel moves toward the cursor. Scrolling also
 * moves the pivot to the point under the cursor when the ray hits a collider. The pivot's
 * MeshRenderer is shown while scrolling and hidden once more than two seconds pass without a
 * scroll.
 */
using UnityEngine;

/// <summary>
/// 测试相机调整功能
/// </summary>
public class MouseOrib : MonoBehaviour
{
    private Transform _pivot;

    public float rotateSpeed = 1;
    public float zoomSpeed = 1;
    public Texture2D cursorPan;
    public Texture2D cursorRotate;
    Vector2 hotSpot = Vector2.zero;
    CursorMode cursorMode = CursorMode.ForceSoftware;

    [HideInInspector]
    public Transform MainCameraTransform;
    [HideInInspector]
    public Vector3 lastMousePos;//注意初始化为Vector.zero;
    /// <summary>
    /// On first use, finds the scene object named "Pivot", or creates one from the Resources prefab
    /// "Pivot", and then keeps it.
    /// </summary>
    public Transform Pivot
    {
        get
        {
            if (_pivot == null)
            {
                if (GameObject.Find("Pivot") != null)
                {
                    _pivot = GameObject.Find("Pivot").transform;
                }
                else
                {
                    _pivot = (Instantiate(Resources.Load("Pivot")) as GameObject).transform;
                }
            }
            return _pivot;
        }
    }
    /// <summary>
    /// Zoom steps scale with this distance, so they get smaller as the camera nears the pivot.
    /// </summary>
    public float Distance
    {
        get { return (Pivot.position - MainCameraTransform.position).magnitude; }
    }
    float centerShowTime;
    void Awake()
    {
        if (GameObject.Find("Pivot") != null)
        {
            _pivot = GameObject.Find("Pivot").transform;
        }
        // MainCameraTransform is set only when this object has a Camera, and every movement method
        // needs it.
        if (GetComponent<Camera>() != null)
        {
            MainCameraTransform = GetComponent<Camera>().transform;
        }
        else
        {
            Debug.LogError("找不到主相机");
        }
    }

    void Start()
    {
        if (Pivot != null)
        {
            Pivot.GetComponent<MeshRenderer>().enabled = false;
        }
    }
    void Update()
    {
        // lastMousePos is reset when a button is pressed, so the first pan frame does not jump
        // from an old position.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(2))
        {
            lastMousePos = Input.mousePosition;
        }
        float mouseX = Input.GetAxis("Mouse X");
        float mouseY = Input.GetAxis("Mouse Y");
        if (Input.GetMouseButton(1))
        {
            Rotate(mouseX, mouseY);
        }
        if (Input.GetMouseButton(2))
        {
            Pan();
        }
        float mouse_scrollWheel = Input.GetAxis("Mouse ScrollWheel");
        if (mouse_scrollWheel != 0)
        {
            Zoom(mouse_scrollWheel);
            // Each scroll restarts the two-second timer that hides the pivot marker.
            centerShowTime = 0;
            Pivot.GetComponent<MeshRenderer>().enabled = true;
        }

        centerShowTime += Time.deltaTime;
        if (centerShowTime > 2 && Pivot.GetComponent<MeshRenderer>().enabled)
        {
            Pivot.GetComponent<MeshRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// 平移
    /// </summary>
    void Pan()
    {
        if (lastMousePos != Input.mousePosition)
        {
            Vector3 screenPos = MainCameraTransform.GetComponent<Camera>().WorldToScreenPoint(Pivot.position);
            // Both screen points use the pivot's screen depth, so a drag of the cursor turns into
            // world movement at the pivot's distance.
            Vector3 lastScreenPos = new Vector3(lastMousePos.x, lastMousePos.y, Mathf.Abs(screenPos.z));
            Vector3 newScreenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Mathf.Abs(screenPos.z));

            // The value is last minus new, so the camera moves against the drag. Holding Shift
            // scales it by 2, Control by 0.05, and no modifier by 0.5.
            Vector3 translation = MainCameraTransform.GetComponent<Camera>().ScreenToWorldPoint(lastScreenPos) - MainCameraTransform.GetComponent<Camera>().ScreenToWorldPoint(newScreenPos);

            if (Input.GetKey(KeyCode.LeftShift))
            {
                MainCameraTransform.Translate(translation * 2, Space.World);
            }
            else if (Input.GetKey(KeyCode.LeftControl))
            {
                MainCameraTransform.Translate(translation * 0.05f, Space.World);
            }
            else
            {
                MainCameraTransform.Translate(translation * 0.5f, Space.World);
            }

            lastMousePos = Input.mousePosition;
        }
    }
    /// <summary>
    /// 围绕物体（中心）旋转
    /// </summary>
    void Rotate(float h, float v)
    {
        // The horizontal turn is scaled by the aspect ratio and goes around world up. The vertical
        // turn goes around the camera's own right axis, and both turns pivot on the Pivot
        // position.
        MainCameraTransform.RotateAround(Pivot.position, Vector3.up, h * rotateSpeed * MainCameraTransform.GetComponent<Camera>().aspect);
        MainCameraTransform.RotateAround(Pivot.position, MainCameraTransform.right, -v * rotateSpeed);
    }
    /// <summary>
    /// 缩放
    /// </summary>
    void Zoom(float delta)
    {
        //将光标的射线用于Zoom时，Pivot点也从相机中点变成了射线在场景中与物体接触的点。
        RaycastHit hit;
        Ray mouseRay = MainCameraTransform.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        {
            // When the ray hits nothing, the pivot stays where it was, but the camera still moves.
            if (Physics.Raycast(mouseRay, out hit))
            {
                SetPivotPos(hit.point);
            }
        }
        Vector3 moveDir = mouseRay.direction;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            MainCameraTransform.Translate(moveDir * delta * Distance * zoomSpeed, Space.World);
        }
        else if (Input.GetKey(KeyCode.LeftControl))
        {
            MainCameraTransform.Translate(moveDir * delta * Distance * zoomSpeed * 0.05f, Space.World);
        }
        else
        {
            // Example: with Distance 10, scroll 0.1 and zoomSpeed 1, the camera moves 0.1 × 10 × 1
            // × 0.2 = 0.2 units along the cursor ray.
            MainCameraTransform.Translate(moveDir * delta * Distance * zoomSpeed * 0.2f, Space.World);
        }

    }

    public void SetPivotPos(Vector3 pos)
    {
        Pivot.position = pos;
        Pivot.gameObject.SetActive(true);
    }
}
