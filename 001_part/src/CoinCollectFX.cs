/*
 * Plays a timed one-shot effect. OnEnable resets the timer, and Update deactivates the object
 * after maxTime seconds, so reactivating it plays the effect again from the start.
 */
using System;
using UnityEngine;

[Serializable]
#pragma warning disable
public class CoinCollectFX : MonoBehaviour
{
	// Public members
	public int uvAnimationTileX;
	public int uvAnimationTileY;
	public int framesPerSecond;
	public float time;
	public Renderer ren;
	public int index;
	public Vector2 size;
	public Vector2 offset;
	public int maxIndex;
	public float maxTime;

	public CoinCollectFX()
	{
		this.framesPerSecond = 24;
	}

	// Methods
	public virtual void OnEnable()
	{
		this.time = 0;
		this.index = 0;
	}

	public virtual void Start()
	{}

	public virtual void Update()
	{
		time += Time.deltaTime;

		if (time >= maxTime)
        {
			gameObject.SetActive(false);
        }

	}
}
