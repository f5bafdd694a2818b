/*
 * Base for enemies that chase the player once within sightRange and carry a status, statusPercent,
 * which ReceiveStatus raises while the enemy is shot. After shooting stops, the status holds until
 * statusRemainTimer reaches statusRemainLimit, then drains at 1.2 times the rate it was gained.
 * Each frame statusPercent is mapped between statusStart and statusEnd into statusLerp for
 * subclasses to use.
 */
using UnityEngine;
using UnityEngine.AI;

public abstract class ColorEnemy : MonoBehaviour
{
    public float statusPercent;
    public float statusTakeMod;

    public float statusStart;
    public float statusEnd;

    public bool takenStatus;

    public float statusLerp;

    public NavMeshAgent thisAgent;
    public float sightRange;

    public Transform playerRef;

    public float statusRemainTimer;
    public float statusRemainLimit;

    public int barrelCode;

    public virtual void Update()
    {
        if (Mathf.Abs((playerRef.position - this.transform.position).magnitude) <= sightRange)
        {
            thisAgent.destination = playerRef.position;
        }

        if (takenStatus == true)
        {
            statusRemainTimer += Time.deltaTime;
            if (statusRemainTimer >= statusRemainLimit)
            {
                takenStatus = false;
                statusRemainTimer = 0;
            }
        }
        else if (statusPercent > 0)
        {
            statusPercent -= Time.deltaTime * statusTakeMod * 1.2f;
        }
        else
        {
            statusPercent = 0;
        }

        // Mathf.Lerp clamps its fraction to 0..1, so a percent a little past 1 still gives
        // statusEnd.
        statusLerp = Mathf.Lerp(statusStart, statusEnd, statusPercent);

    }

    public void ReceiveStatus()
    {
        takenStatus = true;
        if (statusPercent < 1)
        {
            statusPercent += Time.deltaTime * statusTakeMod;
        }
        if (statusRemainTimer > 0)
        {
            statusRemainTimer -= Time.deltaTime;
        }
        else
        {
            statusRemainTimer = 0;
        }
    }
}
