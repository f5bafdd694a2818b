using UnityEngine;

public class FPSCamera : MonoBehaviour
{
    public Transform player;
    public Transform tiltObj;
    public float mouseSens;
    private float oriSens;

    public Vector2 mouseLook;
    public float rotationY;
    public Camera thisCamera;

    public float detectDistance;
    public float topLimit;
    public float bottomLimit;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // rotationY is kept within the range that the tilt clamp below shows, so looking back
        // responds at once after pushing past a limit.
        rotationY += Input.GetAxis("Mouse Y");
        rotationY += Input.GetAxis("Vertical Look");
        rotationY = Mathf.Clamp(rotationY, -topLimit / mouseSens, -bottomLimit / mouseSens);

        transform.position = player.position;

        // The camera rig yaws in world space and the player yaws in its own space, by the same
        // amount, so the two stay aligned.
        transform.Rotate(0, Input.GetAxis("Mouse X") * mouseSens, 0, Space.World);
        player.Rotate(0, Input.GetAxis("Mouse X") * mouseSens, 0, Space.Self);

        transform.Rotate(0, Input.GetAxis("Horizontal Look") * mouseSens, 0, Space.World);
        player.Rotate(0, Input.GetAxis("Horizontal Look") * mouseSens, 0, Space.Self);

        // The tilt is clamped between bottomLimit and topLimit after scaling by mouseSens.
        tiltObj.localEulerAngles = new Vector3(Mathf.Clamp(-rotationY * mouseSens, bottomLimit, topLimit), 0, 0);


    }
}
