/*
 * A pedestal that takes a key from the player's keyHolder when the player touches it, then spins
 * the placed key. It also adds one to the gate's gemsGiven. The counted flag limits that to one
 * increment per holder, even though Update checks every frame.
 */
using UnityEngine;

public class GemHolder : MonoBehaviour
{
    public bool filled;
    public bool counted;
    public Gate gateRef;
    public Transform keyHolder;
    public Transform pedestal;
    public float rotationSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (filled == true && counted == false)
        {
            gateRef.gemsGiven = gateRef.gemsGiven + 1;
            counted = true;
        }

        if (pedestal.childCount > 0)
        {
            pedestal.GetChild(0).Rotate(0, rotationSpeed * Time.deltaTime, 0);
        }
        
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && filled == false && keyHolder.childCount > 0)
        {
            Debug.Log("CollisionWorking");
            filled = true;
            // The position is set before reparenting, and reparenting keeps world position, so the
            // key ends up on the pedestal.
            keyHolder.GetChild(0).position = pedestal.position;
            keyHolder.GetChild(0).parent = pedestal;
        }
    }
}
