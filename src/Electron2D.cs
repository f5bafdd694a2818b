/*
 * Controls a player that circles the origin on one of the rings listed in orbitalRadii. Energy
 * grows over time; Fire1 and Fire2 spend shiftCost to move out or in by one ring, and the player
 * then glides from its current distance to the new radius. Every 100 energy becomes one extra
 * health, the lifeCounter icons follow health one per frame, and scene 4 loads when none are left.
 * Enemy and Key triggers change energy and health through their EffectorPart, and an enemy hit
 * leaves the player invulnerable until MakeVulnerable is called.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Electron2D : MonoBehaviour
{
    public int orbitalTracker;
    public float[] orbitalRadii;
    public float targetRadius;
    public float previousRadius;
    public float lerpTimer;
    public float lerpLimitBase;
    public float lerpLimit;
    public bool isLerping;
    public float lerpPercent;
    public float distanceFromTarget;
    public float clickDist;
    [Space]
    public float energy;
    public float displayedEnergy;
    public float energyGainMod;
    public float shiftCost;
    public Transform playerSpinner;
    public float rotateBase;
    public float rotateSpeed;
    public int health;
    public GameObject lifeObject;
    public bool vulnerable = true;
    [Space]
    public Animator anim;
    public Transform lifeCounter;
    public TextMeshProUGUI energyText;
    public CameraShaker cameraShaker;
    public float shakeLength;
    public float shakeScale;

    public void Start()
    {
        previousRadius = 0;
        targetRadius = 0;
    }

    public void Update()
    {
        energy += Time.deltaTime * energyGainMod;
        // displayedEnergy is what the text shows and is not reduced by shift costs or the 100
        // energy trade, so it can run ahead of energy.
        displayedEnergy += Time.deltaTime * energyGainMod;

        energyText.text = "Energy: " + Mathf.Round(displayedEnergy).ToString();

        // Inner rings spin faster: ring 0 turns at twice rotateBase, ring 1 at rotateBase and ring
        // 3 at half of it.
        rotateSpeed = rotateBase * (2f/(orbitalTracker + 1f));
        playerSpinner.Rotate(0, 0, rotateSpeed * Time.deltaTime);

        // A click needs shiftCost in energy; SwitchOrbital takes it when the ring changes.
        if (Input.GetButtonDown("Fire1") && shiftCost <= energy)
        {
            SwitchOrbital(1);
            // The glide starts again from the current distance, so a click in the middle of a
            // glide carries on smoothly from where the player is.
            clickDist = distanceFromTarget;
            lerpTimer = 0;
            // The glide time scales with the gap to cover; for example, lerpLimitBase 0.5 and a 2
            // unit gap give 1 second.
            lerpLimit = lerpLimitBase * Mathf.Abs(targetRadius - clickDist);
        }

        if (Input.GetButtonDown("Fire2") && shiftCost <= energy)
        {
            SwitchOrbital(-1);
            clickDist = distanceFromTarget;
            lerpTimer = 0;
            lerpLimit = lerpLimitBase * Mathf.Abs(targetRadius - clickDist);
        }

        if(energy >= 100)
        {
            energy -= 100;
            health++;
        }

        if (isLerping)
        {
            lerpTimer += Time.deltaTime;

            lerpPercent = lerpTimer / lerpLimit;

            // Sin over a quarter turn eases the glide, reaching 1 as lerpPercent reaches 1.
            distanceFromTarget = Mathf.Lerp(clickDist, targetRadius, Mathf.Sin(lerpPercent * Mathf.PI / 2));

        }
        else
        {
            // Outside a glide, the distance snaps to the current ring's radius.
            isLerping = false;
            lerpTimer = 0;
            distanceFromTarget = orbitalRadii[orbitalTracker];
        }

        // Once the timer passes the limit, the glide ends and the next frame snaps to the ring
        // radius.
        if (lerpTimer > lerpLimit)
        {
            lerpTimer = 0;
            isLerping = false;
        }

        // The player sits distanceFromTarget away from the origin along its own down direction.
        transform.position = Vector3.zero - transform.up * distanceFromTarget;

        // Only one icon is added or removed per frame, so the counter catches up with health over
        // several frames.
        if (health > lifeCounter.childCount)
        {
            Instantiate(lifeObject, lifeCounter);
        }
        if (health < lifeCounter.childCount)
        {
            Destroy(lifeCounter.GetChild(0).gameObject);
        }
        // Loss is judged by the icon count, not by health itself.
        if (lifeCounter.childCount == 0)
        {
            SceneManager.LoadScene(4);
        }
    }

    public void SwitchOrbital(int change)
    {
        // A move past the outermost or innermost ring is ignored, and then no energy is spent.
        if (change > 0 && orbitalTracker != orbitalRadii.Length - 1)
        {
            previousRadius = orbitalRadii[orbitalTracker];
            orbitalTracker += change;
            targetRadius = orbitalRadii[orbitalTracker];
            isLerping = true;
            energy -= shiftCost;
        }
        if (change < 0 && orbitalTracker != 0)
        {
            previousRadius = orbitalRadii[orbitalTracker];
            orbitalTracker += change;
            targetRadius = orbitalRadii[orbitalTracker];
            isLerping = true;
            energy -= shiftCost;
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Hit something");

        // Enemy and Key both need an EffectorPart; only an enemy hit shakes the camera and plays
        // the damage animation, and it counts only while the player is vulnerable.
        if (other.gameObject.CompareTag("Enemy") && vulnerable)
        {
            Debug.Log("Hit enemy");

            EffectorPart ep = other.gameObject.GetComponent<EffectorPart>();

            if (ep.affectsEnergy)
            {
                energy += ep.energyChange;
                displayedEnergy += ep.energyChange;
            }
            if (ep.affectsHealth)
            {
                health += ep.healthChange;
            }

            Destroy(other.gameObject);

            StartCoroutine(cameraShaker.CameraShake(shakeLength, shakeScale));

            vulnerable = false;
            anim.SetBool("TookDamage", true);
        }
        else if (other.gameObject.CompareTag("Key"))
        {
            EffectorPart ep = other.gameObject.GetComponent<EffectorPart>();

            if (ep.affectsEnergy)
            {
                energy += ep.energyChange;
                displayedEnergy += ep.energyChange;
            }
            if (ep.affectsHealth)
            {
                health += ep.healthChange;
            }

            Destroy(other.gameObject);
        }
    }
    public void MakeVulnerable()
    {
        vulnerable = true;
        anim.SetBool("TookDamage", false);
    }
}
