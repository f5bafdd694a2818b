/*
 * A gauntlet shard that stops on its first contact with anything other than the player, a shot or
 * the gauntlet. When comeBack is set, it is pulled toward returnPoint. It reaches the gauntlet
 * either by entering a trigger tagged Gauntlet or by coming within 2 units of returnPoint. Either
 * way it hands itself to theGauntlet.ReturningShard and clears its flags.
 */
using UnityEngine;

public class Shard : MonoBehaviour
{
    public Gauntlet theGauntlet;
    public bool beingShot;
    public Rigidbody rb;
    public float stoppingDistance;
    public bool comeBack;
    public Transform returnPoint;
    public float returnStep;
    
    public void OnHittingSomething(GameObject thingHit)
    {
        if (beingShot)
        {
            Stop(thingHit);
        }
        else
        {
            if (thingHit.CompareTag("Gauntlet") && comeBack == true)
            {
                Debug.Log("Hit the gauntlet");
                theGauntlet.ReturningShard(gameObject);
                beingShot = false;
                comeBack = false;
            }
        }
    }

    public void FixedUpdate()
    {
        // dir is not normalized, so the pull grows with distance: at 10 units it is five times the
        // pull at 2 units.
        Vector3 dir = returnPoint.position - transform.position;

        // A recall cancels flight mode, so contacts on the way back do not stop the shard.
        if (comeBack)
        {
            beingShot = false;
        }

        if (comeBack)
        {   
            transform.LookAt(returnPoint);
            rb.AddForce(dir * returnStep * Time.fixedDeltaTime, ForceMode.Acceleration);
        }

        // This check runs even when no recall is active; OnHittingSomething then filters on
        // beingShot, the tag and comeBack.
        if (dir.magnitude < 2)
        {
            OnHittingSomething(returnPoint.gameObject);
        }
    }

    public void Stop(GameObject interaction)
    {
        // Touching the player, another shot or the gauntlet does not halt a flying shard.
        if (!interaction.transform.CompareTag("Player") && !interaction.transform.CompareTag("Shot") && !interaction.transform.CompareTag("Gauntlet"))
        { 
            rb.velocity = Vector3.zero;
            beingShot = false;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (beingShot)
        {
            Stop(other.gameObject);
        }
        else
        {
            if (other.gameObject.CompareTag("Gauntlet") && comeBack == true)
            {
            
                theGauntlet.ReturningShard(gameObject);
                // Unlike the path through OnHittingSomething, this one also zeroes velocity.
                rb.velocity = Vector3.zero;
                beingShot = false;
                comeBack = false;
            }
        }
        
    }

    public void ReturnToGauntlet()
    {

    }
}
