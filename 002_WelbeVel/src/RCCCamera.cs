/*
 * A chase camera that follows playerCar. Each LateUpdate, DoLogic moves it to the car, eases its
 * yaw toward the public yaw value, sets its height above the car and composes the rotation with
 * RotationOffset and CurrentMovementRotation. SetCameraNormalPosition then pulls it along its
 * heading, raycasting for obstacles and blending between normal and zoomed aim. Update tracks a
 * sideways tilt and sets field of view from speed unless FieldOfView overrides it. DoLockLogic
 * aims the yaw at the target received through EventManager.OnTargetLocked instead. targetting must
 * be assigned before Start.
 */
using UnityEngine;

public class RCCCamera : MonoBehaviour
{
	[Header("Camera Properties")]
	public LayerMask LayerMask; //Allowed layers to check obstacles.

	public float distance = 6.0f;
	public float height = 2.0f; //Height of the camera.
	public float heightOffset = 0.75f; //Height of the camera.

	public float heightDamping = 2.0f; //Height damping while cornering.
	public float rotationDamping = 3.0f; //Rotation damping while cornering.

	public bool useSmoothRotation = true; //Smooth camera transition while cornering.
	public float minimumFOV = 50f;
	public float maximumFOV = 70f;
	public float maximumTilt = 15f;

	public Transform playerCar;
	public Rigidbody playerRigid;

	public float snapThreshold = 25f;

	private Camera cam;
	public Vector3 RotationOffset;
	public Vector3 CurrentMovementRotation;
	public float yaw;

	[HideInInspector]
	public float FieldOfView;
	private float tiltAngle;
	protected float currentHitDistance;
    Transform target;

    protected virtual void OnEnable()
    {
        EventManager.OnTargetLocked += EventManager_OnTargetLock;
    }

    protected virtual void OnDisable()
    {
        EventManager.OnTargetLocked -= EventManager_OnTargetLock;
    }

    protected virtual void Start()
    {
        // Snaps into place at once when no rigidbody was assigned; Init does nothing without
        // playerCar.
        if (!playerRigid)
            Init();

        // Captures the start-up height of the targetting center and the X rotation offset; leaving
        // zoom eases back to these defaults.
        currentHeight = defaultHeight = targetting.Center.position.y;
        currentRotXOffset = defaultRotXOffset = RotationOffset.x;
        // The zoomed height for the targetting center is half the screen height, for example 540
        // on a 1080-pixel-high screen.
        desiredHeight = Screen.height / 2;

        // The hit distance starts at the full follow distance, so the first frames do not ease out
        // from zero.
        currentHitDistance = distance;
    }

    void Init()
    {
        if (!playerCar)
            return;

        ForceSnap();
    }

    //Subscribed functions
    private void EventManager_OnTargetLock(Transform item)
    {
        // Stores the root of the locked transform, so the whole object is the aim point; a null
        // lock clears the target.
        if (item)
            target = item.root;
        else
            target = null;
    }

    //Zoom Variables
    protected float lastYaw;
    public Targetting targetting;
    public float HitDistanceDamp = 1f;

    public Vector3 targettingPosition;
    private float currentHeight;
    private float defaultHeight;
    private float desiredHeight;

    /// <summary>
    /// This field is static, so every instance reads and writes the same offset.
    /// </summary>
    public static float currentRotXOffset;
    private float defaultRotXOffset;
    private float desiredRotXOffset = 3; //How far is aiming with the reticle vs. far the targeting box appears
    public float ZoomDistance;
    public float ZoomDamp = 10;

    public static float reverseOffset;

    protected virtual void Update()
    {
        if (!playerCar)
            return;

        // Reacquires the rigidbody whenever playerCar has been swapped for another object.
        if (playerRigid != playerCar.GetComponent<Rigidbody>())
            playerRigid = playerCar.GetComponent<Rigidbody>();

        // Takes the car's sideways velocity in its own local space, negates it, clamps it to ±35
        // and eases toward it at twice deltaTime.
        tiltAngle = Mathf.Lerp(tiltAngle, Mathf.Clamp(-playerCar.InverseTransformDirection(playerRigid.velocity).x, -35f, 35f), Time.deltaTime * 2f);

        if (!cam)
            cam = GetComponent<Camera>();

        if (!cam)
            cam = GetComponentInChildren<Camera>();

        // The lerp factor is speed × 3 / 150, clamped to 0..1 by Mathf.Lerp, so maximum FOV is
        // reached at 50 units/s. With the defaults, a speed of 25 gives 50 + 0.5 × 20 = 60. A
        // non-zero FieldOfView replaces this.
        if (FieldOfView == 0)
            cam.fieldOfView = Mathf.Lerp(minimumFOV, maximumFOV, playerRigid.velocity.magnitude * 3.0f / 150.0f);
        else
            cam.fieldOfView = FieldOfView;
    }

    public void ForceSnap()
    {
        if (!playerCar)
            return;

        // Fetches the rigidbody only when none is assigned.
        if (!playerRigid && playerRigid != playerCar.GetComponent<Rigidbody>())
            playerRigid = playerCar.GetComponent<Rigidbody>();

        // Places the camera directly behind the car by distance along its heading, at height above
        // it, looking at a point heightOffset above the car, then zeroes roll.
        float wantedYAngle = playerCar.eulerAngles.y;
        Quaternion currentRotation = Quaternion.Euler(0, wantedYAngle, 0);

        transform.position = playerCar.position;
        transform.position -= currentRotation * Vector3.forward * distance;

        float wantedHeight = playerCar.position.y + height;

        transform.position = new Vector3(transform.position.x, wantedHeight, transform.position.z);
        transform.LookAt(new Vector3(playerCar.position.x, playerCar.position.y + heightOffset, playerCar.position.z));

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0f);
    }

    void LateUpdate()
    {
        DoLogic();
    }

    //Internal Base Camera
    protected virtual void DoLogic()
    {
        if (!playerCar || !playerRigid)
            return;

        // Damping rises with speed as speed × 3 / 40, clamped, so it is 0 at rest and 3 from about
        // 13.3 units/s upward; 6.67 gives 1.5. This overwrites any value set in the inspector.
        if (useSmoothRotation)
            rotationDamping = Mathf.Lerp(0f, 3f, playerRigid.velocity.magnitude * 3.0f / 40.0f);

        // The camera follows the yaw field rather than the car's heading.
        float wantedYAngle = yaw;
        float wantedHeight = playerCar.position.y + height;

        float currentYAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        currentYAngle = Mathf.LerpAngle(currentYAngle, wantedYAngle, rotationDamping * Time.deltaTime);
        // Height snaps straight to the car plus height, without damping.
        currentHeight = wantedHeight;

        Quaternion currentRotation = Quaternion.Euler(0, currentYAngle, 0);

        // The camera is set to the car's position first because SetCameraNormalPosition then
        // shifts it along currentRotation relative to that point.
        transform.position = playerCar.position;
        transform.rotation = currentRotation * Quaternion.Euler(RotationOffset) * Quaternion.Euler(CurrentMovementRotation);
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        SetCameraNormalPosition(currentRotation);
    }

    protected virtual void DoLockLogic()
    {
        if (!playerCar || !target || !playerRigid)
            return;

        Vector3 relativePos = target.position - transform.position;
        Quaternion rotation = Quaternion.LookRotation(relativePos);


        if (useSmoothRotation)
            rotationDamping = Mathf.Lerp(0f, 3f, playerRigid.velocity.magnitude * 3.0f / 40.0f);

        // Aims at the target's bearing from the camera, adjusted by the difference between lastYaw
        // and yaw.
        float wantedYAngle = rotation.eulerAngles.y - (lastYaw - yaw);
        float wantedHeight = playerCar.position.y + height;

        float currentYAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Turn speed is divided by ZoomDistance / 1.5 while zoomed, so it turns slower the further it zooms.
        currentYAngle = Mathf.LerpAngle(currentYAngle, wantedYAngle, rotationDamping * Time.deltaTime / (ZoomDistance == 0 ? 1f : ZoomDistance / 1.5f));
        currentHeight = wantedHeight;

        Quaternion currentRotation = Quaternion.Euler(0, currentYAngle, 0);

        transform.position = playerCar.position;
        transform.rotation = currentRotation * Quaternion.Euler(RotationOffset) * Quaternion.Euler(CurrentMovementRotation);
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        SetCameraNormalPosition(currentRotation);
    }

    /// <summary>
    /// Changes the field that drives the targetting center height, not the local height used in
    /// DoLogic.
    /// </summary>
    public void SetHeight(float height)
    {
        currentHeight = height;
    }

    public void SetDefaultHeight(float height)
    {
        defaultHeight = height;
    }

    //Move forward or backwards to see further and stop obstruction
    //Also managing aim offset
    private void SetCameraNormalPosition(Quaternion _currentRotation)
    {
        // The zoom value is passed on to targetting every frame, so both stay in step.
        targetting.ZoomDistance = ZoomDistance;

        RaycastHit hit;
        Vector3 moveDir;
        float moveDif;
        float moveSpeedFactor;

        // Zero means normal view: ease back to the default aim offset and center height, and test
        // for obstacles behind the camera. Otherwise ease toward the zoomed values and test ahead.
        if(ZoomDistance == 0)
        {
            moveSpeedFactor = 5.0f;

            currentRotXOffset = Mathf.Lerp(currentRotXOffset, defaultRotXOffset, moveSpeedFactor * Time.deltaTime);
            RotationOffset = new Vector3(currentRotXOffset, RotationOffset.y, RotationOffset.z);

            currentHeight = Mathf.Lerp(currentHeight, defaultHeight, moveSpeedFactor * Time.deltaTime);
            targetting.Center.position = new Vector3(targetting.Center.position.x, currentHeight, 0);
            targetting.AimCrosshair.position = new Vector3(targetting.Center.position.x, currentHeight, 0);

            EventManager.AimPositionChanged(targetting.AimCrosshair.transform.position);

            // Points backward along the heading; with zoom at 0 the ray is the full follow
            // distance long.
            moveDir = (Vector3.Normalize(transform.position - (transform.position + _currentRotation * Vector3.forward * distance)));
            moveDif = (distance - ZoomDistance);
        }
        else
        {
            moveSpeedFactor = ZoomDamp;

            currentRotXOffset = Mathf.Lerp(currentRotXOffset, desiredRotXOffset, moveSpeedFactor * Time.deltaTime);
            RotationOffset = new Vector3(currentRotXOffset, RotationOffset.y, RotationOffset.z);

            currentHeight = Mathf.Lerp(currentHeight, desiredHeight, moveSpeedFactor * Time.deltaTime);
            targetting.Center.position = new Vector3(targetting.Center.position.x, currentHeight, 0);
            targetting.AimCrosshair.position = new Vector3(targetting.Center.position.x, currentHeight - 1f, 0); //-1 so reticle matches AI target lock position

            EventManager.AimPositionChanged(targetting.AimCrosshair.transform.position);

            // Points forward along the heading; the ray length is ZoomDistance − 4.5.
            moveDir = Vector3.Normalize(_currentRotation * Vector3.forward * ZoomDistance);
            moveDif = (ZoomDistance - 4.5f);
        }

        if (Physics.Raycast(transform.position, moveDir, out hit, moveDif, LayerMask))
            currentHitDistance = ZoomDistance > 0 ? -hit.distance + 1f : hit.distance - 1f;
        else
            currentHitDistance = Mathf.Lerp(currentHitDistance, distance - ZoomDistance, moveSpeedFactor * Time.deltaTime);    //Moves camera forward/backward depending of it is zooming or not

        // A positive value moves the camera back along its heading and a negative one moves it
        // forward.
        transform.position -= _currentRotation * Vector3.forward * currentHitDistance;
    }

}
