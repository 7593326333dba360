using System;
using UnityEngine;

// The road's speed and curve. At each level start the speed becomes that level's speed.
[Serializable]
#pragma warning disable
public class roadManager : MonoBehaviour
{
	// Public members
	public float speed;
	public float curvature;
	public bool curve;

	// Methods
	public virtual void Awake()
	{
		Core.Singleton<LevelManager>.Instance.OnLevelStart += OnLevelStart;
	}

	public virtual void OnDestroy()
	{
		Core.Singleton<LevelManager>.Instance.OnLevelStart -= OnLevelStart;
	}

	public virtual void OnLevelStart()
	{
		speed = Core.Singleton<LevelManager>.Instance.Speed[Core.Singleton<LevelManager>.Instance.CurrentLevelIndex];
	}
}
