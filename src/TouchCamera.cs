/*
 * Drives an orbit camera that circles a target transform using touch input: a one-finger drag
 * turns it and a two-finger pinch changes its distance, and a mouse-driven variant of the same
 * logic is also provided. Input only moves targetAngles and targetDistance. Each LateUpdate eases
 * CurrentAngles and CurrentDistance toward those targets and places the camera CurrentDistance
 * behind the target along its forward axis. SetPointObject interrupts this for about 2.8 seconds
 * so the camera can glide toward another object's pose, then the targets are resynced to where the
 * camera ended, so orbiting resumes without a jump.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour
{
    public Vector2 CurrentAngles { get; protected set; }
    public float CurrentDistance { get; protected set; }
    public bool canRotation_X = true;
    public bool canRotation_Y = true;
    public bool canScale = true;

    /// <summary>
    /// Uses mouse button 0, a pointer sensitivity of 10 and a wheel/pinch sensitivity of 5.
    /// </summary>
    public MouseSettings mouseSettings = new MouseSettings(0, 10, 5);
    /// <summary>
    /// Pitch limits in degrees. Only the x (pitch) angle is clamped; yaw is unbounded.
    /// </summary>
    public Range angleRange = new Range(0, 90);
    public Range distanceRange = new Range(1, 10);

    /// <summary>
    /// Each frame, the current values cover damper × deltaTime of the remaining gap to the targets,
    /// e.g. 5 × 0.0167 ≈ 8% at 60 fps.
    /// </summary>
    [Range(0, 10)] public float damper = 5;

    [Range(0, 10)] private float mSetPointSpeed = 2.5f;

    public Transform target;

    protected Vector2 targetAngles;
    protected float targetDistance;

    private GameObject mSetTargetObjct;
    /// <summary>
    /// Chooses the LateUpdate mode: true means gliding toward mSetTargetObjct, false means
    /// orbiting.
    /// </summary>
    private bool mHasSetPoint = false;
    private float currentTime;

    private Vector2 oldPosition1;
    private Vector2 oldPosition2;
    private bool m_IsSingleFinger; //是否是单指

    protected virtual void Start()
    {
        // Seeds both the current and target values from the scene placement, so the first frame
        // does not move the camera. target must be assigned before Start. The Vector2 drops the z
        // Euler angle.
        CurrentAngles = targetAngles = transform.eulerAngles;
        CurrentDistance = targetDistance = Vector3.Distance(transform.position, target.position);
    }

    /// <summary>
    /// Starts the glide toward point. currentTime is not reset here, so calling this again during a
    /// glide continues within the running 2.8-second window.
    /// </summary>
    public void SetPointObject(GameObject point)
    {
        mSetTargetObjct = point;
        mHasSetPoint = true;
    }

    protected virtual void LateUpdate()
    {
        if (mHasSetPoint)
        {
            OnSetPointLerpCamera();
        }
        else
        {
            AroundByMobileInput();
            // In orbit mode, the target is snapped back to its parent's origin every frame.
            target.transform.localPosition = Vector3.zero;
        }
    }

    private void OnSetPointLerpCamera()
    {
       
        currentTime += Time.deltaTime;
        // The glide ends once more than 2.8 s has accumulated. That last frame still lerps, and
        // currentTime is reset ready for the next glide.
        if (currentTime > 2.8f)
        {
            currentTime = 0;
            mHasSetPoint = false;
        }
        // A lerp factor of 2.5 × deltaTime covers about 4% of the remaining gap per frame at 60
        // fps, so the camera approaches the point's pose closely but never exactly reaches it.
        transform.position = Vector3.Lerp(transform.position, mSetTargetObjct.transform.position, mSetPointSpeed * Time.deltaTime);
        transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, mSetTargetObjct.transform.localEulerAngles, mSetPointSpeed * Time.deltaTime);
        // Resyncing the targets every frame keeps the orbit state matching the camera when the
        // glide ends.
        CurrentAngles = targetAngles = transform.eulerAngles;
        CurrentDistance = targetDistance = Vector3.Distance(transform.position, target.position);
    }

    protected void AroundByMobileInput()
    {
        if (Input.touchCount == 1)
        {
            if (Input.touches[0].phase == TouchPhase.Moved)
            {
                // Horizontal drag changes yaw (y) and vertical drag changes pitch (x), and pitch
                // is then clamped to angleRange.
                targetAngles.y += Input.GetAxis("Mouse X") * mouseSettings.pointerSensitivity;
                targetAngles.x -= Input.GetAxis("Mouse Y") * mouseSettings.pointerSensitivity;

                targetAngles.x = Mathf.Clamp(targetAngles.x, angleRange.min, angleRange.max);
            }
            //当是单指的时候，则将bool设置为true
            m_IsSingleFinger = true;
        }

        if (canScale == true)
        {
            if (Input.touchCount > 1)
            {
                // On the first two-finger frame after a one-finger frame, the old positions are
                // seeded from the current touches, so the first pinch change is measured from here
                // rather than from stale positions.
                if (m_IsSingleFinger == true)
                {
                    //将单指转为双指的第一针放到OldPosition里面保存
                    oldPosition1 = Input.GetTouch(0).position;
                    oldPosition2 = Input.GetTouch(1).position;
                }

                //做双指的规则判定
                if (Input.touches[0].phase == TouchPhase.Moved && Input.touches[1].phase == TouchPhase.Moved)
                {
                    //通过数学方法，判断oldPosition 与newPosition 之间的矩离
                    Vector2 newPosition1 = Input.GetTouch(0).position;
                    Vector2 newPosition2 = Input.GetTouch(1).position;
                    float newDistance = Vector3.Distance(newPosition1, newPosition2);
                    float oldDistance = Vector3.Distance(oldPosition1, oldPosition2);
                    // Spreading the fingers (a larger new gap) lowers targetDistance, which zooms
                    // in. The per-frame pixel change is clamped to ±0.1 and then scaled by
                    // wheelSensitivity, so with a sensitivity of 5 the distance moves at most 0.5
                    // per frame.
                    targetDistance -= (Mathf.Clamp(newDistance - oldDistance, -0.1f, 0.1f) * mouseSettings.wheelSensitivity);
                    //移动端设置为Clamp 是因为上面通过数学方法获得的距离过大..变化很大，所以要设定下限值
                    oldPosition1 = newPosition1;
                    oldPosition2 = newPosition2;
                    m_IsSingleFinger = false;
                }
            }
        }

        // Clamping after input keeps the distance inside distanceRange, whichever input changed
        // it.
        targetDistance = Mathf.Clamp(targetDistance, distanceRange.min, distanceRange.max);
        CurrentAngles = Vector2.Lerp(CurrentAngles, targetAngles, damper * Time.deltaTime);
        CurrentDistance = Mathf.Lerp(CurrentDistance, targetDistance, damper * Time.deltaTime);
        // These lines zero the targets after this frame's lerp, so a disabled axis eases back to 0
        // over the following frames.
        if (canRotation_X == false)
        {
            targetAngles.y = 0;
        }
        if (canRotation_Y == false)
        {
            targetAngles.x = 0;

        }

        transform.rotation = Quaternion.Euler(CurrentAngles);
        // Placing the camera behind the target along its new forward axis keeps it facing the
        // target.
        transform.position = target.position - transform.forward * CurrentDistance;

        // Keeps the camera at a height of at least 0.2. This moves the camera off its orbit sphere
        // rather than changing its angle.
        if (transform.position.y <= 0.2f)
        {
            transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);
        }  
    }

    /// <summary>
    /// The mouse variant rotates while the configured button is held and zooms with the scroll
    /// wheel. It applies no height floor.
    /// </summary>
    protected void AroundByMouseInput()
    {
        if (Input.GetMouseButton(mouseSettings.mouseButtonID))
        {
            targetAngles.y += Input.GetAxis("Mouse X") * mouseSettings.pointerSensitivity;
            targetAngles.x -= Input.GetAxis("Mouse Y") * mouseSettings.pointerSensitivity;

            targetAngles.x = Mathf.Clamp(targetAngles.x, angleRange.min, angleRange.max);
        }

        if (canScale == true)
        {
            targetDistance -= Input.GetAxis("Mouse ScrollWheel") * mouseSettings.wheelSensitivity;
        }

        targetDistance = Mathf.Clamp(targetDistance, distanceRange.min, distanceRange.max);
        CurrentAngles = Vector2.Lerp(CurrentAngles, targetAngles, damper * Time.deltaTime);
        CurrentDistance = Mathf.Lerp(CurrentDistance, targetDistance, damper * Time.deltaTime);
        if (canRotation_X == false)
        {
            targetAngles.y = 0;
        }
        if (canRotation_Y == false)
        {
            targetAngles.x = 0;

        }

        transform.rotation = Quaternion.Euler(CurrentAngles);
        transform.position = target.position - transform.forward * CurrentDistance;
    }
}

[SerializeField]
public struct MouseSettings
{
    public int mouseButtonID;
    public float pointerSensitivity;
    public float wheelSensitivity;

    public MouseSettings(int mouseButtonID, float pointerSensitivity, float wheelSensitivity)
    {
        this.mouseButtonID = mouseButtonID;
        this.pointerSensitivity = pointerSensitivity;
        this.wheelSensitivity = wheelSensitivity;
    }
}

/// <summary>
/// A min/max pair that is passed to Mathf.Clamp.
/// </summary>
public struct Range
{
    public float min;
    public float max;

    public Range(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}

/// <summary>
/// A rectangle described by a center transform, a width and a length.
/// </summary>
public struct PlaneArea
{
    public Transform center;
    public float width;
    public float length;

    public PlaneArea(Transform center, float width, float length)
    {
        this.center = center;
        this.width = width;
        this.length = length;
    }
}

/// <summary>
/// A framing pose made of a center transform, angles and a distance, plus its own angle and
/// distance limits.
/// </summary>
public struct AlignTarget
{
    public Transform center;
    public Vector2 angles;
    public float distance;

    public Range angleRange;
    public Range distanceRange;

    public AlignTarget(Transform center, Vector2 angles, float distance, Range angleRange, Range distanceRange)
    {
        this.center = center;
        this.angles = angles;
        this.distance = distance;

        this.angleRange = angleRange;
        this.distanceRange = distanceRange;
    }
}
