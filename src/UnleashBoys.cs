/*
 * Deactivates the doors object when something tagged Player touches it, through a collision or a
 * trigger, logging collisions to the console.
 */
using UnityEngine;

public class UnleashBoys : MonoBehaviour
{
    public GameObject doors;

    public void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collided");
        if (collision.gameObject.CompareTag("Player"))
        {
            Debug.Log("Collided with player");
            doors.SetActive(false);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            doors.SetActive(false);
        }
    }
}
