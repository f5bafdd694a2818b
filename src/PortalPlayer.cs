/*
 * Fire1 places a portal at the mouse and Fire2 drops a bomb below the player, while this object
 * follows the player's height at x 0 and z -10. Once two portals exist, each click destroys the
 * oldest before adding the new one, and whenever two exist they are linked as each other's exit
 * and given the player. When this object drops more than spacer below trackerPoint, a random
 * environment set is spawned at spawnPoint and trackerPoint moves down to the current height.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortalPlayer : MonoBehaviour
{
    public GameObject portalPrefab;
    public List<Portal> portals;
    public Camera viewCam;

    public Transform spawnPoint;
    public Transform playerRef;

    public GameObject bomb;

    public float trackerPoint;

    public float spacer; 

    public GameObject[] envSets;

    private void Start()
    {
        
    }


    private void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            NewPortal();
        }
        if (Input.GetButtonDown("Fire2"))
        {
            DropBomb();
        }

        this.transform.position = new Vector3(0, playerRef.position.y, -10);

        if (this.transform.position.y < (trackerPoint - spacer))
        {
            NewEnvSet();
        }
    }

    public void NewPortal()
    {
        if (portals.Count == 2)
        {
            Destroy(portals[0].gameObject);
            // Removing index 0 shifts the older portal to slot 0, so the new one lands in slot 1.
            portals.Remove(portals[0]);

            
            GameObject newPortal = Instantiate(portalPrefab);
            newPortal.transform.parent = null;
            newPortal.transform.position = viewCam.ScreenToWorldPoint(Input.mousePosition);
            // z is reset to 0 to put the portal on the 2D plane.
            newPortal.transform.position = new Vector3(newPortal.transform.position.x, newPortal.transform.position.y, 0);


            portals.Add(newPortal.GetComponent<Portal>());
            portals[0].exitGO = portals[1].gameObject;
            portals[1].exitGO = portals[0].gameObject;
            portals[0].exitPortal = portals[1];
            portals[1].exitPortal = portals[0];
            portals[0].player = playerRef;
            portals[1].player = playerRef;
            
        }
        else
        {
            
            GameObject newPortal = Instantiate(portalPrefab);
            newPortal.transform.parent = null;
            newPortal.transform.position = viewCam.ScreenToWorldPoint(Input.mousePosition);
            newPortal.transform.position = new Vector3(newPortal.transform.position.x, newPortal.transform.position.y, 0);


            portals.Add(newPortal.GetComponent<Portal>());
            // The first portal waits for the second before the two are paired.
            if (portals.Count == 2)
            {
                portals[0].exitGO = portals[1].gameObject;
                portals[1].exitGO = portals[0].gameObject;
                portals[0].exitPortal = portals[1];
                portals[1].exitPortal = portals[0];
                portals[0].player = playerRef;
                portals[1].player = playerRef;
            }
        }
    }

    public void NewEnvSet() 
    {
        trackerPoint = this.transform.position.y;
        // For example, with 3 sets, Random.value 0.9 gives Round(2.2) = 2 and 0.1 gives
        // Round(-0.2) = 0.
        int rnd = (int)(Mathf.Round(Random.value * envSets.Length - .5f));
        GameObject newEnv = Instantiate(envSets[rnd], spawnPoint);
        newEnv.transform.parent = null;
    }

    public void DropBomb()
    {
        GameObject newbomb = Instantiate(bomb, playerRef.transform);
        newbomb.transform.parent = null;
        // The bomb starts one unit below the player at z 0 and gets a small downward push.
        newbomb.transform.position = new Vector3(playerRef.transform.position.x, playerRef.transform.position.y - 1f,0);
        newbomb.GetComponent<Rigidbody2D>().AddForce(Vector2.down);
    }
}
