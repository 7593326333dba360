/*
 * Runs a heart pickup through the same approach-and-collect flow as ArkCellScript, but without the
 * spin or the magnet pull. Within 125 units it shows a ground shadow. Within 8 units it adds one
 * heart to the wallet, the run metric and mission tracking, plays the sound and the power-up
 * effect, and returns to the pool. OnEnable has to run before Update, because it finds the
 * scooter, the sound controller and the effect object by scene path and resets the collected flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
#pragma warning disable
public class Heart : BaseObstacle
{
	// Public members
	public Transform drone;
	public Vector3 dist;
	public Vector3 disnorm;
	public float dis;
	public float ty;
	public float timea;
	public bool magnetised;
	public Vector3 coinvelo;

	public UiManager uiMan;
	public GameObject coinCollectedFX;
	public GameScreen gameScreen;
	public GameObject shadow;
	public GameObject powerupCollectFX;

	// Private Members
	private SoundController soundController;
	private Boolean collected;

	public int coinMultiplier;
	public ulong arkCellsCollected;

	// Methods
	public virtual void OnEnable()
	{
		shadow.SetActive(false);
		magnetised = false;
		uiMan = (UiManager)GameObject.Find("UIManager").GetComponent(typeof(UiManager));
		drone = uiMan.drone.transform.Find("Scooter_Mesh");
		soundController = (SoundController)GameObject.Find("UIManager").GetComponent(typeof(SoundController));
		this.collected = false;
		this.coinMultiplier = 0;
		this.arkCellsCollected = 0;
		// The effect object is taken from the front drone collider, so collecting a heart
		// activates that collider's effect rather than one of the heart's own.
		this.powerupCollectFX = (((collision)GameObject.Find("Collider_Objects/DroneFrontCollider").GetComponent(typeof(collision))).powerupCollectFX);
	}

	public virtual void Update()
	{
		this.dist = this.drone.position - base.transform.position;
		this.dis = dist.magnitude;

		if (dis <= 125 && shadow.activeInHierarchy == false)
		{
			if (base.transform.localPosition.y <= 10)
			{
				shadow.SetActive(true);
				if (base.transform.localPosition.y < 10)
				{
					float num2 = -4.2f;
					Vector3 localPosition = shadow.transform.localPosition;
					float num3;
					localPosition.y = num3 = num2;
					shadow.transform.localPosition = localPosition;
				}
				else
				{
					float num2 = -9.2f;
					Vector3 localPosition = shadow.transform.localPosition;
					float num3;
					localPosition.y = num3 = num2;
					shadow.transform.localPosition = localPosition;
				}
			}
		}

		// The collected flag prevents a second award in a later frame before the object is
		// disabled.
		if (this.dis <= 8 && !collected)
		{
			collected = true;
			MissionManager.Instance.TrackCollectHearts(1);
			Core.Singleton<Wallet>.Instance.HeartCount += 1;
			Core.Singleton<Metrics>.Instance.OneTimeHeartsCollected += 1;
			soundController.arkCellCollected();
			powerupCollectFX.SetActive(true);
			destroy();
		}

		// Hearts that fall 90 units behind are recycled without being collected.
		if (base.transform.position.z < -90)
			destroy();
	}

	public virtual void destroy()
	{
		this.shadow.SetActive(false);
		this.free();
	}
}
