using UnityEngine;

public class KeyGathering : MonoBehaviour
{
    public float radiusMod = 1;
    public GameObject keyHolder;
    public bool recalc;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (recalc)
        {
            // This throws divide-by-zero when there are no keys. The result is never used.
            int splits = 360 / keyHolder.transform.childCount;

            for (int i = 0; i < keyHolder.transform.childCount; i++)
            {
                Transform child = keyHolder.transform.GetChild(i);
                // Divided as floats, as Gauntlet does, so any number of keys fills the circle.
                float splitMod = 12f / keyHolder.transform.childCount;
                
                // The term i*splitMod*pi/6 works in twelfths of a circle. With 4 keys that gives
                // 0, 90, 180 and 270 degrees.
                float xPos = Mathf.Sin(i * splitMod * 3.14f/6) * radiusMod;
                float yPos = Mathf.Cos(i * splitMod * 3.14f/6) * radiusMod;

                child.position = new Vector3(xPos + transform.position.x, transform.position.y, yPos + transform.position.z);
            }
            recalc = false;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Key"))
        {
            other.gameObject.transform.parent = keyHolder.transform;
            // This position is only temporary, because the recalculation in the next Update places
            // the key on the ring.
            other.gameObject.transform.position = Vector3.zero;
            NewAddition();
        }
    }

    public void NewAddition()
    {
        recalc = true;
    }
}
