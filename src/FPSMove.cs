using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FPSMove : MonoBehaviour
{
    private float maxHealth;

    public CharacterController controller;
    public float moveSpeed;
    public float jumpHeight;
    public float gravity;
    public float playerHealth = 5;
    public static bool controlLock;

    private Vector3 velocity;
    public Transform flagHand;
    public Slider healthSlider;

    public void Start()
    {
        // Max health is taken from the starting health, so the slider begins full.
        maxHealth = playerHealth;
    }

    // Update is called once per frame
    void Update()
    {
        healthSlider.value = playerHealth / maxHealth;
        // Horizontal input overwrites x and z every frame, while y accumulates gravity until the
        // player stands on the ground.
        velocity.z = Input.GetAxis("Vertical") * moveSpeed;
        velocity.x = Input.GetAxis("Horizontal") * moveSpeed;
        if (controller.isGrounded && velocity.y < 0)
        {
            velocity.y = 0;
        }
        velocity.y += -gravity * Time.deltaTime;
        // TransformDirection is applied to the already-rotated velocity each frame, so the y
        // component is rotated too.
        velocity = transform.TransformDirection(velocity);

        // While controlLock is set, the player does not move.
        if (controlLock == false)
        {
            controller.Move(velocity * Time.deltaTime);
        }
        

        if (playerHealth <= 0)
        {
            // The game loads scene index 3 once health reaches zero.
            SceneManager.LoadScene(3);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Key"))
        {
            other.gameObject.transform.parent = flagHand;
            other.gameObject.transform.localPosition = Vector3.zero;
        }
        if (other.gameObject.CompareTag("Enemy Shot"))
        {
            playerHealth--;
            // The hit counts immediately, but the shot lingers for 0.2 seconds and can trigger
            // again during that time.
            Destroy(other.gameObject, 0.2f);
        }
    }
}
