/*
 * Shows the win text when this object enters a trigger tagged Goal.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    public GameObject winText;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Goal"))
        {
            winText.SetActive(true);
        }
    }
}
