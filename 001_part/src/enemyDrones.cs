using System;
using UnityEngine;

// The chasing cop's parent; plays the cop's crash reaction.
[Serializable]
#pragma warning disable
public class enemyDrones : MonoBehaviour
{
	// Public members
	public Animator chasingCop;

	// Methods
	public virtual void TriggerCrash()
	{
		chasingCop.SetBool("crash", true);
	}
}
