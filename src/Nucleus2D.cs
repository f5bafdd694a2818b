/*
 * Builds a nucleus by adding a random nucleoid child and then scattering all children at random
 * within a radius that grows with the child count. The increase and recalc flags let either step
 * run once from Update, and IncreaseSize can also be called directly.
 */
using UnityEngine;

public class Nucleus2D : MonoBehaviour
{
    public GameObject[] nucleoids;

    public bool increase;
    public bool recalc;

    public float nucleusRadius;
    public float scaling;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (increase)
        {
            IncreaseSize();
        }
        if (recalc)
        {
            RecalculateNucleus();
        }
    }

    public void RecalculateNucleus()
    {
        nucleusRadius = this.transform.childCount / 30f;

        for(int a = 0; a < this.transform.childCount; a++)
        {
            float xDir = Random.value * 2 - 1;
            float yDir = Random.value * 2 - 1;
            Vector3 dirVec = new Vector3(xDir, yDir, 0);

            Vector3 posTarget = (Random.value * nucleusRadius) * (Vector3.zero - dirVec.normalized);
            this.transform.GetChild(a).localPosition = posTarget;
        }

        // Scale shrinks by 0.01 per child; for example, 30 children give radius 1 and scale 0.7.
        scaling = 1f - (0.01f * this.transform.childCount);
        transform.localScale = new Vector3(scaling, scaling, scaling);
        recalc = false;
    }

    public void IncreaseSize()
    {
        int newNum = (int)Mathf.Round(Random.value);
        Instantiate(nucleoids[newNum], this.transform).transform.Rotate(0, 0, Random.Range(0, 359));
        RecalculateNucleus();
        increase = false;
    }
}
