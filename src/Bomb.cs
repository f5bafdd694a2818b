/*
 * Destroys the bomb when it hits layer 4, 8 or 2; a layer 4 object is destroyed with it, and on
 * layer 2 the object's DoorKey takes one lock off its door.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 4)
        {
            Destroy(this.gameObject);
            Destroy(collision.gameObject);
        }
        if (collision.gameObject.layer == 8)
        {
            Destroy(this.gameObject);
        }
        if (collision.gameObject.layer == 2)
        {
            Destroy(this.gameObject);
            collision.gameObject.GetComponent<DoorKey>().UnlockDoor();
        }
    }
}
