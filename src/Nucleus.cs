/*
 * Fills protonHolder with protons and neutrons and scatters them at random within nucleusRadius on
 * each axis. Setting increaseSize adds one of each and scatters again, while setting recalculate
 * only scatters. Each flag clears itself after one run.
 */
using UnityEngine;

public class Nucleus : MonoBehaviour
{
    public bool recalculate;
    public bool increaseSize;
    public float nucleusRadius;
    public GameObject proton;
    public GameObject neutron;
    public float[] orbitalRadii;
    public Transform protonHolder;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (recalculate == true)
        {
            RecalculateNucleus();
        }
        if (increaseSize == true)
        {
            IncreaseElement();
        }
    }

    public void IncreaseElement()
    {
        Instantiate(proton, protonHolder);
        Instantiate(neutron, protonHolder);
        RecalculateNucleus();
        increaseSize = false;
    }

    public void RecalculateNucleus()
    {
        // The radius is -0.0001n² + 0.1n + 1.4 for n particles. Two particles give 1.5996, and ten
        // give 2.39.
        nucleusRadius = -0.0001f * (protonHolder.transform.childCount * protonHolder.transform.childCount) + 0.1f * protonHolder.transform.childCount + 1.4f;
        
        for (int i = 0; i < protonHolder.transform.childCount; i++)
        {
            // Each axis is drawn from -1 to 1, so the points fill a cube rather than a sphere.
            float xPos = Random.value * 2 - 1;
            float yPos = Random.value * 2 - 1;
            float zPos = Random.value * 2 - 1;

            Vector3 posChange = new Vector3(xPos, yPos, zPos);

            // Negating the offset leaves the random spread unchanged.
            Vector3 posPercent = nucleusRadius * (Vector3.zero - posChange);


            protonHolder.GetChild(i).localPosition = posPercent;
        }
        recalculate = false;
    }
}
