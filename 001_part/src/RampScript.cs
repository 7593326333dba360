/*
 * Frees this obstacle via the base class once its z drops below rampLength times -1.75, which is
 * 1.75 while rampLength keeps its initial -1.
 */
using UnityEngine;

[System.Serializable]
public class RampScript : BaseObstacle
{
    private obstacleManager obsManager;
    private roadManager roadMgr;

    private float rampLength = -1;


    [System.NonSerialized]
    public static float RAMP_LENGTH = -1f;

    public virtual void Update()
    {
        if(transform.position.z < rampLength * -1.75)
        {
            destroy();
        }
        
    }

    public virtual void destroy()
    {

        base.free();

    }
}
