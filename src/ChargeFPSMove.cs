/*
 * Moves a first-person CharacterController from the input axes, with gravity and a jump on Space,
 * and loses one playerHealth each time an object tagged Enemy touches it by trigger or collision,
 * destroying that enemy 0.2 seconds later. At zero health or below, scene 4 is loaded. The static
 * controlLock stops movement for every instance, while gravity keeps building velocity.y.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChargeFPSMove : MonoBehaviour
{
    public float playerHealth = 5;
    float maxHealth;

    public CharacterController controller;

    public float moveSpeed;
    public float jumpHeight;
    public float gravity;
    public static bool controlLock;

    private Vector3 velocity;

    public void Start()
    {
        maxHealth = playerHealth;
    }

    void Update()
    {
        velocity.z = Input.GetAxis("Vertical") * moveSpeed;
        velocity.x = Input.GetAxis("Horizontal") * moveSpeed;
        // On the ground a fall stops, so gravity builds up again only once the player leaves it.
        if (controller.isGrounded && velocity.y < 0)
        {
            velocity.y = 0;
        }
        velocity.y += -gravity * Time.deltaTime;
        velocity = transform.TransformDirection(velocity);

        if (!controlLock)
        {
            controller.Move(velocity * Time.deltaTime);
        }

        if (playerHealth <= 0)
        {
            SceneManager.LoadScene(4);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // The jump is set after this frame's move, so it takes effect from the next frame's
            // move.
            velocity.y = jumpHeight;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            playerHealth--;
            Destroy(other.gameObject, 0.2f);
        }
    }
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            playerHealth--;
            Destroy(collision.gameObject, 0.2f);
        }
    }


}
