/*
 * Runs three separate timers in Update. Each one fires an action when it passes its limit, then
 * draws a new random limit: one spawns energy boosters under a spinning holder, one sets the light
 * animator's ReadytoFire flag, and one spawns or throws electrons. Both holders spin every frame,
 * the energy holder 1.25 times as fast. ElectronDecision counts the electrons in electronHolder to
 * choose between SpawnEffector and YeetElectron.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AttackManager : MonoBehaviour
{
    public Transform effectorParent;
    public Animator lightAnim;
    public float lightTimer;
    public float lightLimit;

    public float rotateSpeed;
    public Transform effectorRotator;
    public Transform electronHolder;
    public GameObject electron;
    public float yeetForce;

    public float electronTimer;
    public float electronLimit;

    public int effectorSel;

    public GameObject energyBooster;
    public Transform energyHolder;
    public float boostTimer;
    public float boostLimit;


    public void Update()
    {
        effectorRotator.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        energyHolder.Rotate(0, 0, rotateSpeed * Time.deltaTime * 1.25f);

        boostTimer += Time.deltaTime;
        if (boostTimer > boostLimit)
        {
            SpawnEffector(energyBooster, energyHolder);

            // With int arguments, Random.Range excludes the maximum, so the next limit is a whole
            // number of seconds from 3 to 18.
            boostLimit = UnityEngine.Random.Range(3, 19);
            boostTimer = 0;
        }


        lightTimer += Time.deltaTime;
        if (lightTimer > lightLimit)
        {
            lightAnim.SetBool("ReadytoFire", true);

            lightLimit = UnityEngine.Random.Range(5, 28);
            lightTimer = 0;
        }

        electronTimer += Time.deltaTime;
        if (electronTimer > electronLimit)
        {
            ElectronDecision();
            // With int arguments, Range(1, 2) always returns 1, so an electron decision comes
            // about once a second.
            electronLimit = UnityEngine.Random.Range(1, 2);
            electronTimer = 0;
        }
    }

    public void ElectronDecision()
    {
        // Seven electrons force a throw and none force a spawn, so the count stays between 0 and 7
        // whenever changes go through this method.
        if (electronHolder.childCount == 7)
        {
            YeetElectron();
        }
        else if (electronHolder.childCount == 0)
        {
            SpawnEffector(electron, electronHolder);
        }
        else
        {
            // value*2+0.8 lies in 0.8 to 2.8, which rounds to 1, 2 or 3. Only 1, for a value below
            // about 0.35, throws, so spawning is chosen about two times in three.
            int decision = (int)(Mathf.Round(UnityEngine.Random.value * 2 + 0.8f));
            if (decision > 1)
            {
                SpawnEffector(electron, electronHolder);
            }
            else
            {
                YeetElectron();
            }
        }
    }

    public void SpawnEffector(GameObject toSpawn, Transform holder)
    {
        GameObject newEffector = Instantiate(toSpawn, holder);
        // value*4+0.5 lies in 0.5 to 4.5, which rounds to a distance of 1 to 4, or 0 only when the
        // value is exactly 0.
        int sizeDecision = (int)Mathf.Round(UnityEngine.Random.value * 4 + 0.5f);
        // This is a world position, offset from the origin along this object's down direction, not
        // from the holder.
        newEffector.transform.position = Vector3.zero - transform.up * sizeDecision;
    }

    public void YeetElectron()
    {
        // Only the first child is thrown, and ElectronDecision calls this only while the holder
        // has at least one child.
        electronHolder.GetChild(0).GetComponent<EnemyElectron>().anim.SetBool("Yeeting", true);
    }
}
