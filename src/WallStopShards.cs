/*
 * A trigger that halts any rigidbody tagged Shot or Enemy Shot entering it. Player shards stay
 * where they stopped, so they can still be recalled. Enemy shots are destroyed five seconds later
 * and logged with this object as the context.
 */
using UnityEngine;

public class WallStopShards : MonoBehaviour
{
    
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Shot"))
        {
            other.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            other.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
        if (other.gameObject.CompareTag("Enemy Shot"))
        {
            other.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            other.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            Destroy(other.gameObject, 5);
            Debug.Log(gameObject + " was hit by " + other.gameObject, gameObject);
        }
    }
}
