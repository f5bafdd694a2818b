/*
 * Follows followRef's position every frame and spins about its y axis only while it holds at least
 * one child.
 */
using UnityEngine;

public class KeyHolder : MonoBehaviour
{
    public Transform followRef;
    public float rotateAmount;

    void Update()
    {
        transform.position = followRef.position;

        if (transform.childCount > 0)
        {
            transform.Rotate(0, rotateAmount * Time.deltaTime, 0);
        }
    }
}
