/*
 * Orbit camera. The mouse axes add to yaw and pitch, pitch is clamped to cameraClamps, and the
 * result is smoothed and applied as euler angles. The camera then sits distanceFromTarget behind
 * the target along its own forward. While paused, rotation and distance freeze, but the position
 * still follows the target.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    [Header("Camera Shit")]
    public float cameraYaw;
    [Header("Camera Shit")]
    public float cameraPitch;
    public Vector2 cameraClamps;
    public float mouseSens = 1;
    public float rotationSmoothTime;
    public Vector3 rotationSmoothVelo;
    public Vector3 currentRotation;

    public Transform cameraTarget;
    public float distanceFromTarget;
    public float distanceBase;
    public float distanceMod;

    public bool paused;
    public bool lockCursor;

    // Start is called before the first frame update
    public void Start()
    {
        if (lockCursor)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (paused == false)
        {
            cameraYaw += Input.GetAxis("Mouse X") * mouseSens;
            // Subtracting Mouse Y makes moving the mouse up lower the pitch, which tilts the view
            // upward.
            cameraPitch -= Input.GetAxis("Mouse Y") * mouseSens;
            cameraPitch = Mathf.Clamp(cameraPitch, cameraClamps.x, cameraClamps.y);

            // Yaw is never wrapped, so it keeps growing as the mouse turns and the damping never
            // crosses a 0/360 jump.
            currentRotation = Vector3.SmoothDamp(currentRotation, new Vector3(cameraPitch, cameraYaw), ref rotationSmoothVelo, rotationSmoothTime);
            transform.eulerAngles = currentRotation;

            distanceFromTarget = distanceBase;
        }
        // This runs outside the pause check, so the camera keeps tracking a moving target while
        // paused.
        transform.position = cameraTarget.position - transform.forward * distanceFromTarget;
    }
}
