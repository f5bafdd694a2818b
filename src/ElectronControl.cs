using UnityEngine;

/// <summary>
/// This component has empty Start and Update methods.
/// </summary>
public class ElectronControl : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
