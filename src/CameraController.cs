/*
 * Drives a top-down camera rig (this transform) and the main camera. Right-drag turns the rig,
 * left-drag pans it, and the keyboard axes or static button flags move it across the ground plane.
 * The scroll wheel or flags move the main camera along its own forward axis. Update does nothing
 * while the EventSystem has a selected object, and browsing mode 2 leaves only rotation and zoom.
 * FocusToPlan raises a static flag: Movement reads it to snap the rig onto a plan object, and
 * Zoom, which runs later in the same Update, sets the camera 400 units back and clears it.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField] private float mouseSensitivity = 0.5f;

    public float panSpeed = 20f;
    public float rotSpeed = 10f;
    public float zoomSpeed = 50;
    public float borderWidth = 10f;
    public bool edgeScrolling = true;
    /// <summary>
    /// Bounds on the rig-to-camera distance; only scroll-wheel zoom checks them.
    /// </summary>
    private float zoomMin = 100f;
    private float zoomMax = 1000f;

    private Vector3 lastPosition;
    private Vector3 mouseDelta;
    private Vector3 rotationVector;
    private Vector3 translateVector;
    [SerializeField] private float vectorAngle;
    public Camera cam;
    private float mouseX, mouseY;

    //Focus Camera on Plan
    public PlanController planController;
    /// <summary>
    /// Set by FocusToPlan and cleared by Zoom, so it lasts a single Update pass.
    /// </summary>
    public static bool focusToPlanActive;
    public static int activePlan;

    //Mobile Navigation
    public static bool moveForward;
    public static bool moveBackward;
    public static bool moveLeft;
    public static bool moveRight;
    public static bool zoomIn;
    public static bool zoomOut;

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
    }

    // Update is called once per frame
    private void Update()
    {
        //escape input field when a plan button gets clicked
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
        {
            return;
        }

        // Rotation runs before the mode checks, so right-drag turns the rig in every browsing
        // mode.
        Rotation();

        if (ModeSwitch.ActiveBrowsingMode != 2)
        {
            if (ModeSwitch.cursorOverUI == false)
            {
                MousePanning();
            }
            Movement();
        }

        Zoom();
    }

    private void MousePanning()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Confined keeps the cursor inside the window during the drag.
            Cursor.lockState = CursorLockMode.Confined;
            lastPosition = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            mouseDelta = Input.mousePosition - lastPosition;
            // Screen x maps to local x and screen y to local z, both negated so the ground follows
            // the cursor. With sensitivity 0.5, a 10 pixel drag to the right moves the rig 5 units
            // left; Rotation only sets yaw, so local z stays horizontal.
            translateVector = new Vector3(-mouseDelta.x * mouseSensitivity, 0, -mouseDelta.y * mouseSensitivity);
            transform.Translate(translateVector, Space.Self);

            lastPosition = Input.mousePosition;
        }
    }

    private void Movement()
    {
        Vector3 targetPosition = transform.position;
        Vector3 forward = transform.forward;
        // Dropping y and renormalising keeps movement on the ground even if forward tilts.
        forward.y = 0;
        forward.Normalize();
        Vector3 right = transform.right;
        right.y = 0;
        right.Normalize();

        // Forward and backward exclude each other, but right and left are separate checks, so both
        // can apply and cancel. At panSpeed 20 and 60 fps, one frame moves about 0.33 units.
        if (Input.GetAxis("Vertical") > 0 || moveForward) //Key W
        {
            targetPosition += forward * panSpeed * Time.deltaTime;
        }
        else if (Input.GetAxis("Vertical") < 0 || moveBackward) //Key S
        {
            targetPosition -= forward * panSpeed * Time.deltaTime;
        }

        if (Input.GetAxis("Horizontal") > 0 || moveRight) //Key D
        {
            targetPosition += right * panSpeed * Time.deltaTime;
        }
        if (Input.GetAxis("Horizontal") < 0 || moveLeft) //Key A
        {
            targetPosition -= right * panSpeed * Time.deltaTime;
        }
        // While focusing, the rig snaps to the plan and the key movement is discarded. With any
        // activePlan other than 1 or 2 the position is not written at all that frame.
        if (focusToPlanActive)
        {
            if (activePlan == 1)
            {
                transform.position = planController.plan1.transform.position;
                return;
            }
            if (activePlan == 2)
            {
                transform.position = planController.plan2.transform.position;
                return;
            }
        }
        if (focusToPlanActive == false)
        {
            transform.position = targetPosition;
        }

    }

    private void Rotation()
    {
        if (Input.GetMouseButton(1))
        {
            // mouseX accumulates, and the rotation is rebuilt as pure yaw each time.
            mouseX += Input.GetAxis("Mouse X") * rotSpeed;
            mouseY -= Input.GetAxis("Mouse Y") * rotSpeed;
            mouseY = Mathf.Clamp(mouseY, -30f, 45f);
            transform.rotation = Quaternion.Euler(0, mouseX, 0);
        }
    }

    private void Zoom()
    {
        Vector3 cameraPosition = cam.transform.position;
        // Distance is measured before this frame's step, so one step can pass a bound by zoomSpeed
        // times deltaTime.
        float zoom = Vector3.Distance(transform.position, cam.transform.position);
        // && binds tighter than ||, so the zoomIn and zoomOut flags ignore zoomMin and zoomMax.
        if (Input.GetAxis("Mouse ScrollWheel") > 0 && zoom > zoomMin || zoomIn) //zoom in
        {
            cameraPosition += cam.transform.forward * zoomSpeed * Time.deltaTime;
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0 && zoom < zoomMax || zoomOut)   // zoom out
        {
            cameraPosition -= cam.transform.forward * zoomSpeed * Time.deltaTime;
        }

        if (focusToPlanActive)
        {
            // The camera keeps its orientation and sits 400 units behind the rig's new position.
            // Clearing the flag returns later frames to normal zooming.
            cameraPosition = transform.position + cam.transform.forward * -400;
            cam.transform.position = cameraPosition;
            focusToPlanActive = false;
            return;
        }
        if (focusToPlanActive == false)
        {
            cam.transform.position = cameraPosition;
        }
    }
    //Function for button to focus to selected plan
    public void FocusToPlan()
    {
        focusToPlanActive = true;
        // The plan is copied at the click, so later changes to SelectedPlan do not affect this
        // focus.
        activePlan = PlanButtons.SelectedPlan;
    }
}
