using System;
using UnityEngine;

// The rider's front collider. Touching an obstacle marks a hit, which crashes the rider; touching
// a ramp starts the ramp jump instead.
[Serializable]
#pragma warning disable
public class collision : MonoBehaviour
{
	// Public members
	public bool hit;
	public float disnorm;
	public GameObject powerupCollectFX;

	// Methods
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent(typeof(RampScript)))
		{
			droneScript drone = (droneScript)((UiManager)GameObject.Find("UIManager").GetComponent(typeof(UiManager))).drone.transform.GetComponentInParent(typeof(droneScript));
			drone.StartCoroutine(drone.Rampjum());
			return;
		}
		Vector3 dist = other.transform.position - transform.position;
		disnorm = dist.magnitude > 0 ? dist.x / dist.magnitude : 0;
		hit = true;
	}

	public virtual void reset()
	{
		hit = false;
		disnorm = 0;
	}
}
