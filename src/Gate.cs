using UnityEngine;

public class Gate : MonoBehaviour
{
    public bool gateOpen;
    public int gemsGiven;
    public GameObject gateObj;

    // Start is called before the first frame update
    void Start()
    {
        gemsGiven = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The gate opens only at exactly four gems, and the gateOpen flag makes OpenGate run just
        // once.
        if (gemsGiven == 4 && gateOpen == false)
        {
            OpenGate();
        }
    }

    public void OpenGate()
    {
        gateOpen = true;
        gateObj.SetActive(false);
    }
}
