/*
 * While Fire1 is held, casts a ray each frame from the camera through the mouse; when it hits an
 * Enemy whose barrelCode matches the selected barrel, it raises that enemy's status through
 * ReceiveStatus. The selected barrel's LineRenderer draws from the barrel end to the last hit
 * point and is hidden on release. Q and E cycle the barrel index through 0, 1 and 2 and move
 * targetRotation by 120 degrees, which Update eases the holder towards with SmoothDampAngle.
 */
using UnityEngine;

public class ChargeGun : MonoBehaviour
{
    public Camera viewCamera;

    public int barrelSelected = 0;

    public LineRenderer[] lineRays;

    public RaycastHit shotHit;

    public Transform barrelEnd;
    public Transform barrelHolder;

    public float targetRotation;
    public float currentRotation;
    public float rotateSmoothTime;
    public float rotateSmoothVelo;
    int rotateCount = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButton("Fire1"))
        {
            ShootGun(barrelSelected);
            lineRays[barrelSelected].enabled = true;
            SetLine(lineRays[barrelSelected]);
        }
        if(Input.GetButtonUp("Fire1"))
        {
            lineRays[barrelSelected].enabled = false;
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            SwitchBarrels(-1);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            SwitchBarrels(1);
        }

        barrelHolder.transform.localEulerAngles = Vector3.forward * Mathf.SmoothDampAngle(barrelHolder.transform.localEulerAngles.z, targetRotation, ref rotateSmoothVelo, rotateSmoothTime);
    }

    public void ShootGun(int barrelNum)
    {
        if(Physics.Raycast(viewCamera.ScreenPointToRay(Input.mousePosition), out shotHit))
        {
            if (shotHit.collider.gameObject.CompareTag("Enemy"))
            {
                ColorEnemy hit = shotHit.collider.gameObject.GetComponent<ColorEnemy>();

                if (hit.barrelCode == barrelSelected)
                {
                    hit.ReceiveStatus();
                }
            }
        }
    }

    public void SetLine(LineRenderer line)
    {
        line.SetPosition(0, barrelEnd.position);
        line.SetPosition(1, shotHit.point);
    }

    public void Nullify()
    {

    }

    public void SwitchBarrels(int direction)
    {
        Nullify();

        // For example, from barrel 2, pressing E wraps the index to 0 while targetRotation still
        // falls by 120, so the holder keeps turning the same way for E.
        targetRotation += direction * -120;

        lineRays[barrelSelected].enabled = false;
        barrelSelected += direction;
        if (barrelSelected > 2)
        {
            barrelSelected = 0;
        }
        if (barrelSelected < 0)
        {
            barrelSelected = 2;
        }

        lineRays[barrelSelected].enabled = false;
    }
}
