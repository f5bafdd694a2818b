/*
 * Destroys the door once its locks count reaches zero or below.
 */
using UnityEngine;

public class LockedDoor : MonoBehaviour
{
    public int locks;

    private void Update()
    {
        if (locks <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
