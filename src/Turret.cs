/*
 * While operational and the player is within sightRange, the turret aims its body at the player
 * and casts a ray from the barrel. The turret counts as seeing when the ray's first hit is tagged
 * Player or Gauntlet. Seeing draws the laser to the hit point and builds shotTimer toward
 * shotLimit to fire, while losing sight drains the timer at half rate down to zero. Shots tagged
 * Shot entering the trigger lower health, and once it reaches zero the turret hides its body and
 * disables its collider every frame.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    public GameObject playerRef;
    public float playerRange;
    public float sightRange;
    public bool canSee;
    public GameObject sightReference;
    public Transform barrelEnd;
    public GameObject projectile;
    public float shotLimit;
    public float shotTimer;
    public float shotForce;
    public bool operational;
    public int health;
    public Collider thisCollider;
    public Transform turretBody;
    public LineRenderer laser;
    public float laserWidth;
    public GameObject currentShot;

    // Start is called before the first frame update
    void Start()
    {
        laser.startWidth = laserWidth;
        laser.endWidth = laserWidth * 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (operational == true)
        {
            playerRange = Mathf.Abs((playerRef.transform.position - transform.position).magnitude);

            if (playerRange <= sightRange)
            {
                turretBody.transform.LookAt(playerRef.transform);
                // The ray has no length limit or layer mask, so the nearest collider of any kind
                // blocks sight.
                if (Physics.Raycast(barrelEnd.position, barrelEnd.forward, out RaycastHit hit))
                {
                    if (hit.collider.gameObject.CompareTag("Player") || hit.collider.gameObject.CompareTag("Gauntlet"))
                    {
                        canSee = true;
                    }
                    else
                    {
                        canSee = false;
                    }
                }
                else
                {
                    // A ray that hits nothing sees nothing, so hit.point is only used after a hit.
                    canSee = false;
                }
                if (canSee)
                {
                    sightReference.transform.position = hit.point;
                    shotTimer += Time.deltaTime;
                    if (shotTimer >= shotLimit)
                    {
                        FireShot();
                        shotTimer = 0;
                    }

                    laser.SetPosition(0, barrelEnd.position);
                    laser.SetPosition(1, sightReference.transform.position);
                }
                else
                {
                    // With shotLimit 2, a timer at 1.5 drops to 1.0 after one second without
                    // sight. Sight regained then fires after one more second.
                    shotTimer -= Time.deltaTime /2;
                }
            }

            // The clamp stops the drain below zero, so after a long loss of sight the next shot
            // still waits only shotLimit.
            shotTimer = Mathf.Clamp(shotTimer, 0, Mathf.Infinity);
        }
        else
        {
            turretBody.gameObject.SetActive(false);
            thisCollider.enabled = false;
        }

        // This check comes after the operational branch, so shutdown takes effect on the next
        // frame.
        if (health <= 0)
        {
            operational = false;
        }
    }

    public void FireShot()
    {
        currentShot = null;
        // Spawning under barrelEnd lets localPosition zero place the shot at the muzzle before it
        // is unparented.
        currentShot = Instantiate(projectile, barrelEnd);
        currentShot.transform.localPosition = Vector3.zero;
        currentShot.transform.LookAt(sightReference.transform.position);
        Vector3 dir = (sightReference.transform.position - currentShot.transform.position);
        currentShot.GetComponent<Rigidbody>().AddForce(dir.normalized * shotForce * Time.fixedDeltaTime, ForceMode.Acceleration);
        currentShot.transform.parent = null;
        // After unparenting, the scale is set to 1 so the shot does not keep the scale it had
        // under the barrel.
        currentShot.transform.localScale = new Vector3(1, 1, 1);
    }

    public void TakeDamage()
    {
        health--;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Shot"))
        {
            TakeDamage();
        }
    }
}
