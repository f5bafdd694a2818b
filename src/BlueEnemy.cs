/*
 * A blue enemy whose navigation speed follows statusLerp every frame.
 */
using UnityEngine;
using UnityEngine.AI;

public class BlueEnemy : ColorEnemy
{
    public override void Update()
    {
        base.Update();

        SetAgent();
    }

    public void SetAgent()
    {
        thisAgent.speed = statusLerp;
    }
}
