using UnityEngine;

public class LightRay : MonoBehaviour
{
    public GameObject[] lightRays;
    public Animator lightAnim;

    public float lightSpeed;

    public Transform effectorControl;

    public Nucleus2D nucleus;

    public void ProduceLightRay()
    {
        //Find light ray
        int rayNum = (int)Mathf.Round((Random.value * (lightRays.Length) - 0.5f));
        //Instantiate ray prefab
        GameObject newRay = Instantiate(lightRays[rayNum], this.transform);
        //set ray rotation
        float newRotation = Random.Range(0, 359);
        newRay.transform.Rotate(0, 0, newRotation);
        //Shoot
        newRay.GetComponent<Rigidbody2D>().AddForce(-newRay.transform.up * lightSpeed, ForceMode2D.Impulse);
        //Adopt ray
        newRay.transform.parent = effectorControl;
        //Reset animator
        lightAnim.SetBool("ReadytoFire", false);
        //Increase nucleus size
        nucleus.IncreaseSize();
        //Destroy timer
        Destroy(newRay, 5);
    }
}
