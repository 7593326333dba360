/*
 * Keeps the player's collider group following the scooter and resets its child colliders. reset is
 * where the follow target drone is looked up, and LateUpdate reads that target every frame.
 */
using System;
using UnityEngine;

[Serializable][ExecuteInEditMode]
#pragma warning disable
public class Colliders_script : MonoBehaviour
{
	// Public members
	public Transform drone;
	public UiManager uiMan;

	// Methods
	public virtual void Start()
	{
		this.uiMan = (UiManager)GameObject.Find("UIManager").GetComponent(typeof(UiManager));
	}

	public virtual void OnEnable()
	{
		this.uiMan = (UiManager)GameObject.Find("UIManager").GetComponent(typeof(UiManager));
	}

	public virtual void LateUpdate()
	{
		// Subtracting (0, -2.6, 0) raises the group 2.6 units above the target; for example, a
		// target at y 1 puts the group at y 3.6.
		transform.localPosition = drone.position - new Vector3(0, -2.6f, 0);
	}

	public virtual void reset()
	{
		// When the UI manager was not found, nothing is reset and drone keeps its previous value.
		if(uiMan != null)
		{
			this.drone = this.uiMan.drone.transform.Find("Scooter_Mesh/ColliderPosition");
			((collision)transform.Find("DroneFrontCollider").GetComponent(typeof(collision))).reset();
			((collisionL)transform.Find("DroneLCollider").GetComponent(typeof(collisionL))).reset();
			((collisionL)transform.Find("DroneRCollider").GetComponent(typeof(collisionL))).reset();
			((CopCollider)transform.Find("DroneCopCollider").GetComponent(typeof(CopCollider))).reset();
		}
	}
}
