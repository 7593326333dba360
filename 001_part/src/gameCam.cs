using System;
using UnityEngine;

// The camera; it follows its target at a fixed offset while move is on.
[Serializable]
#pragma warning disable
public class gameCam : MonoBehaviour
{
	// Public members
	public Transform target;
	public bool move;
	public Vector3 offset;

	// Methods
	public virtual void LateUpdate()
	{
		if (move && target)
			transform.position = target.position + offset;
	}
}
