/*
 * Controls a crossing obstacle as it approaches the player. Once within 200 units it starts the
 * worker drone's run animation a single time. After it passes 100 units behind, it counts a dodged
 * barrier for missions and returns itself to the pool. OnEnable restores the obstacle, the
 * collider and the per-use flags so the object can be reused.
 */
using System;
using UnityEngine;

[Serializable]
#pragma warning disable
public class BusHorizontal : BaseObstacle
{
	// Public members
	public float dot;
	public Vector3 dist;
	public Vector3 disnorm;
	public float dis;
	public GameObject obstacle;
	public SoundController sC;

	// Private members
	private Boolean countTheDodge;
	private GameObject obstaclesManager;

	public int idle;
	bool ran;

	public BusHorizontal()
	{
		this.countTheDodge = true;
	}

	// Methods
	public virtual void OnEnable()
	{
		this.countTheDodge = true;	
		ran = false;
		this.obstacle.SetActive(true);
		if ((bool)base.GetComponent<Collider>())
			base.GetComponent<Collider>().enabled = true;
	}

	public override void Start()
	{
		this.obstaclesManager = GameObject.Find("ObstaclesManager");
	}

	public virtual void Update()
	{
		// Once the object is behind z -1, an active head-start or sky-drive power-up cancels the
		// dodge, so passes made while those power-ups run are not counted.
		if (this.countTheDodge && base.transform.position.z <= -1)
             {
			if (Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive == true || Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].IsActive)
			{
				countTheDodge = false;
			}
		}

		if (base.transform.position.z <= -100)
		{
			if (this.countTheDodge)
			{
				MissionManager.Instance.TrackDodgeBarriers(1);
				this.countTheDodge = false;
			}
			destroy();
		}


		// The ran flag keeps the animator parameter from being set more than once per activation.
		if ((base.transform.position.z <= 200) && (ran == false) )
		{
			Animator anim = (Animator)transform.Find("worker_Drone").GetComponent(typeof(Animator));
			anim.SetBool("startRun", true);
			ran = true;
		}

	}

	public virtual void destroy()
	{
		this.free();
	}
}
