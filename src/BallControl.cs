/*
 * Rolls a ball with physics from raw axis input, taken relative to the camera's yaw, and allows
 * one jump per landing. Update only records the jump key. FixedUpdate turns input into a smoothed
 * heading and speed, pushes the rigidbody and spends the stored jump if jumpAble is set. Touching
 * layer 8 rearms the jump, and entering a trigger tagged Goal shows the win text.
 */
using UnityEngine;

public class BallControl : MonoBehaviour
{
    [Header("Input Variables")]
    public Vector2 playerInput;
    public Vector2 normalizedInput;
    public float moveSpeed;
    public float topSpeed;
    public bool isRunning;
    public float jumpForce;
    public bool jumpAble;
    bool jumpPressed;

    [Space]
    [Header("Smoothing Variables")]
    public float turnSmoothTime;
    public float turnSmoothVelo;
    public float speedSmoothTime;
    public float speedSmoothVelo;
    public Vector3 rotationLockRef;

    [Space]
    [Header("External References")]
    public Transform cameraReference;
    public Transform parentObj;
    public Rigidbody rb;

    public GameObject winText;



    // Start is called before the first frame update
    public void Start()
    {
        
    }

    private void Update()
    {
        // A press is read every frame and kept for the next physics step, which may not run on
        // the frame of the press.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            jumpPressed = true;
        }
    }

    private void FixedUpdate()
    {
        // Both axes are negated and the force below pushes along -forward, so the flips cancel.
        // Pressing forward gives (0,-1), a heading of 180 degrees plus camera yaw, and the push
        // then goes along the camera's view.
        playerInput = new Vector2(Input.GetAxisRaw("Horizontal") * -1, Input.GetAxisRaw("Vertical") * -1);
        // Normalizing makes diagonal input as strong as a single axis, so the magnitude used below
        // is 1 for any nonzero input.
        normalizedInput = playerInput.normalized;

        if (normalizedInput != Vector2.zero)
        {
            float targetAngle = Mathf.Atan2(normalizedInput.x, normalizedInput.y) * Mathf.Rad2Deg + cameraReference.eulerAngles.y;
            transform.eulerAngles = Vector3.up * Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref turnSmoothVelo, turnSmoothTime);

            // Speed eases toward topSpeed over about speedSmoothTime instead of jumping to it.
            moveSpeed = Mathf.SmoothDamp(moveSpeed, topSpeed * normalizedInput.magnitude, ref speedSmoothVelo, speedSmoothTime);
            rb.AddForce(transform.forward * -moveSpeed, ForceMode.Acceleration);
        }
        else
        {
            // Resetting to zero makes each new press accelerate from rest.
            moveSpeed = 0;
        }

        // A press while the jump is not armed is dropped.
        if (jumpPressed && jumpAble == true)
        {
            // The jump pushes along parentObj's up, not world up.
            rb.AddForce(parentObj.transform.up * jumpForce, ForceMode.Acceleration);
            jumpAble = false;
        }
        // Cleared every step, so a press is used or dropped on the first physics step after it.
        jumpPressed = false;
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Only contact with a layer 8 object rearms the jump.
        if (collision.gameObject.layer == 8)
        {
            jumpAble = true;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Goal"))
        {
            winText.SetActive(true);
        }
    }
}
