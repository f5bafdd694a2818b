/*
 * Keeps shards as children of ammoHolder, spread evenly on a spinning ring. Fire1 shoots the first
 * shard at the point under the mouse, and holding Fire2 recalls lost shards. shardRef lists shards
 * in hand and lostShards those fired. ShootShard moves a shard from the first list to the second,
 * and Shard calls ReturningShard to move it back, which sets recalc to reflow the ring and tops up
 * the UI icons.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gauntlet : MonoBehaviour
{
    public int ammoCount;
    /// <summary>
    /// Filled at Start from ammoHolder's children, then kept in step by ShootShard and
    /// ReturningShard.
    /// </summary>
    public List<GameObject> shardRef;
    public List<GameObject> lostShards;
    public GameObject ammoHolder;
    public float rotateSpeed;
    public float mult;
    public float radiusMod = 1;
    public bool recalc;
    public Transform shardUIReference;
    public GameObject shardUIPrefab;

    public Transform shotReady;
    public float callLimit;
    public float callTimer;
    public float shotForce;
    public Camera cameraView;
    public Animator anim;



    // Start is called before the first frame update
    void Start()
    {
        recalc = true;
        for (int i = 0; i < ammoHolder.transform.childCount; i++)
        {
            shardRef.Add(ammoHolder.transform.GetChild(i).gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each shard adds 1.2 seconds to a full turn. With 6 shards that is 360/7.2 = 50 degrees
        // per second. The rotation further down is skipped when the holder is empty.
        rotateSpeed = 360 / (1.2f * ammoHolder.transform.childCount);

        if (Input.GetButtonDown("Fire1") && shardRef.Count > 0)
        {
            ShootShard();
        }
        // Recall runs only while fewer than 8 shards are in hand. Each time callTimer reaches
        // callLimit, one shard is called back, and releasing the button resets the timer.
        if (Input.GetButton("Fire2") && shardRef.Count < 8)
        {
            anim.SetBool("CallBack", true);
           callTimer += Time.deltaTime;
           if (callTimer >= callLimit)
           {
               CallShardBack();
               callTimer = 0;
           }
        }
        else
        {
            callTimer = 0;
            anim.SetBool("CallBack", false);
        }

        ammoCount = shardRef.Count;
       
        if (recalc)
        {
            int splits = 360 / ammoHolder.transform.childCount;
            // mult is 12/n, so the angle i*mult*3.14/6 is about i*2π/n. With 4 shards, mult is 3
            // and the shards sit near 0, 90, 180 and 270 degrees.
            mult = (360f / 30) / ammoHolder.transform.childCount;

            for (int i = 0; i < ammoHolder.transform.childCount; i++)
            {
                Transform child = ammoHolder.transform.GetChild(i);
                

                float xPos = Mathf.Sin(i * mult * 3.14f / 6) * radiusMod;
                float yPos = Mathf.Cos(i * mult * 3.14f / 6) * radiusMod;

                // A small random height of up to ±0.05 keeps the ring from being perfectly flat.
                Vector3 posChange = new Vector3(xPos, Random.Range(-0.05f, 0.05f), yPos);
                child.localPosition = posChange;
            }
            // Positions are set only on a recalc; between recalcs the holder's own rotation moves
            // the shards.
            recalc = false;
        }

        if (ammoHolder.transform.childCount > 0)
        {
            ammoHolder.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        }
    }
    public void OnTriggerEnter(Collider other)
    {
    }

    public void NewAddition()
    {
        recalc = true;
    }

    public void ReturningShard(GameObject shard)
    {
        shard.transform.parent = ammoHolder.transform;
        // Orientation is reset so a returned shard matches the others in the ring.
        shard.transform.localEulerAngles = new Vector3(90, 0, 0);

        lostShards.Remove(shard);
        shardRef.Add(shard);

        // Parenting must come first, since UpdateUI compares the holder's child count with the
        // icon count.
        NewAddition();
        UpdateUI();
    }

    public void ShootShard()
    {

        // A shot is taken only when the ray hits a collider; otherwise the shard stays in hand.
        if (Physics.Raycast(cameraView.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity))
        {
            // The first ring child passes through shotReady to start at its muzzle, then is
            // unparented below.
            ammoHolder.transform.GetChild(0).parent = shotReady;
            GameObject shotReference = shotReady.GetChild(0).gameObject;
            shotReference.transform.localPosition = Vector3.zero;
            shotReference.GetComponent<Shard>().beingShot = true;
            shotReference.transform.LookAt(hit.point);
            Vector3 dir = (hit.point - shotReference.transform.position);
            // In Acceleration mode the velocity change is shotForce*fixedDeltaTime² along dir.
            // With 0.02 s steps and shotForce 10000, that is 4 units per second.
            shotReference.GetComponent<Rigidbody>().AddForce(dir.normalized * shotForce * Time.fixedDeltaTime, ForceMode.Acceleration);
            shotReference.transform.parent = null;

            // One UI icon is removed per shot, matching the one shard leaving the ring.
            Destroy(shardUIReference.GetChild(0).gameObject);
            shardRef.Remove(shotReference);
            lostShards.Add(shotReference);
        }
    }

    public void CallShardBack()
    {
        // A random lost shard is recalled; with none lost there is nothing to call back.
        if (lostShards.Count == 0)
        {
            return;
        }
        // With int arguments the maximum is excluded, so the index is always valid.
        int num = Random.Range(0, lostShards.Count);
        lostShards[num].GetComponent<Shard>().comeBack = true;
    }

    public void UpdateUI()
    {
        // Icons are only added here, never removed; if the difference is zero or negative, none
        // are created.
        int ammoToGet = ammoHolder.transform.childCount - shardUIReference.childCount;
        for (int i = 0; i < ammoToGet; i++)
        {
            Instantiate(shardUIPrefab, shardUIReference);
        }

    }
}
