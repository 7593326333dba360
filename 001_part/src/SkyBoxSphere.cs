/*
 * Yaws the object by an angle that grows each frame by roadman.curvature times 250, unless collide
 * is set or time scale isn't exactly 1; enabling zeroes the angle.
 */
using UnityEngine;

[System.Serializable]
public class SkyBoxSphere : MonoBehaviour
{
    public float time;
    public roadManager roadman;

    public float varx;
    public bool collide;
    public Material mat;


    public virtual void OnEnable()
    {
        transform.localEulerAngles = new Vector3(0, 0, 0);
        this.varx = 0;
        this.time = 0;
    }

    public virtual void Update()
    {
        if(!collide && Time.timeScale == 1)
        {
            varx += roadman.curvature * 250;
            transform.localEulerAngles = new Vector3(0, varx, 0);
        }

    }
}
