/*
 * Moves whatever touches it, by collision or trigger, to exitGO's position and unparents it, then
 * locks this portal and its paired exitPortal by clearing useable and restarting both timers.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    public GameObject exitGO;
    public Portal exitPortal;
    public Transform player;
    public float useTimer;
    public float useRate;
    public bool useable;
    public Animator anim;

    public void Update()
    {
        useTimer += Time.deltaTime;
        
        // After a use both portals of a pair are locked out until their timers, restarted by the
        // use, pass useRate.
        if (useTimer > useRate)
        {
            // For example, with useRate 1, a portal used at time 0 opens again about one second
            // later.
            useable = true;
            useTimer = 0;
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (useable)
        {
            collision.transform.position = exitGO.transform.position;
            // Unparenting stops the moved object from following what it was attached to.
            collision.transform.parent = null;
            useable = false;
            exitPortal.useable = false;
            useTimer = 0;
            exitPortal.useTimer = 0;
        }
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (useable)
        {
            collision.transform.position = exitGO.transform.position;
            collision.transform.parent = null;
            useable = false;
            exitPortal.useable = false;
            useTimer = 0;
            exitPortal.useTimer = 0;
        }
    }
}
