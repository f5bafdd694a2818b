/*
 * Lets a hit take one lock off the linked LockedDoor.
 */
using UnityEngine;

public class DoorKey : MonoBehaviour
{
    public LockedDoor door;

    public void UnlockDoor()
    {
        door.locks--;
    }
}
