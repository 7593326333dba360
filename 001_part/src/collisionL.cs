using System;
using UnityEngine;

// A side collider of the rider: it remembers what it touches, for the stumble, while the contact lasts.
[Serializable]
#pragma warning disable
public class collisionL : MonoBehaviour
{
	// Public members
	public bool hit;
	public GameObject hittruck;

	// Methods
	public virtual void OnTriggerEnter(Collider other)
	{
		hit = true;
		hittruck = other.gameObject;
	}

	public virtual void OnTriggerExit(Collider other)
	{
		hit = false;
	}

	public virtual void reset()
	{
		hit = false;
		hittruck = null;
	}
}
