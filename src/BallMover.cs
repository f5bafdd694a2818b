/*
 * Pushes the ball down once when isStart is set, and loads scene 5 when it touches anything on
 * layer 8 or 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BallMover : MonoBehaviour
{
    public Rigidbody2D rb;
    public float downForce;
    public bool isStart;

    public void FixedUpdate()
    {
        if (isStart)
        {
            rb.AddForce(new Vector2(0, -downForce), ForceMode2D.Impulse);
            // Clearing the flag keeps the push to a single physics step.
            isStart = false;
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 8 || collision.gameObject.layer == 2)
        {
            SceneManager.LoadScene(5);
        }
    }

}
