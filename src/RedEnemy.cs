/*
 * A red enemy that scales uniformly by statusLerp every frame.
 */
using UnityEngine;

public class RedEnemy : ColorEnemy
{
    public override void Update()
    {
        base.Update();
        this.transform.localScale = new Vector3(statusLerp, statusLerp, statusLerp);

        

    }

}
