using UnityEngine;

/// <summary>
/// The state of one power-up meter: its object, the "Clock" child whose Image fills, and its timer.
/// </summary>
public class PowerupMeterMetadata
{
    public GameObject meter;
    public GameObject clockTimer;
    public float duration;
    public float lerpFactor;
    public float time;
    public float countdown;
    public float timeDelta;

    public PowerupMeterMetadata(GameObject meter)
    {
        this.meter = meter;
        this.clockTimer = meter.transform.Find("Clock").gameObject;
    }

    public virtual void resetData()
    {
        duration = 0f;
        time = 0f;
        countdown = 0f;
    }
}
