using System;
using UnityEngine;

// The collider that meets the chasing cop.
[Serializable]
#pragma warning disable
public class CopCollider : MonoBehaviour
{
	// Public members
	public bool hit;

	// Methods
	public virtual void OnTriggerEnter(Collider other)
	{
		hit = true;
	}

	public virtual void reset()
	{
		hit = false;
	}
}
