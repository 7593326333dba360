/*
 * Drives a spinning collectible pickup. Each frame it turns the object and measures the distance
 * to the player's scooter mesh. When close it shows a ground shadow, and once within reach it
 * awards coins a single time. While the magnet power-up is active it flies toward the player.
 * OnEnable has to run first: it looks up the UI manager, the scooter transform and the sound
 * controller, and resets the per-use flags, so a pooled object starts fresh each time it is
 * reactivated. Both collection and falling behind end in destroy, which hides the shadow and
 * returns the object through free.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
#pragma warning disable
public class ArkCellScript : BaseObstacle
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
	}

	public virtual void Update()
	{

		// Turns the pickup 70 degrees per second about Y. Scaling by deltaTime keeps the spin
		// speed the same at any frame rate.
		float y = base.transform.localEulerAngles.y;
		y += Time.deltaTime * 70;
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		float num;
		localEulerAngles.y = num = y;
		base.transform.localEulerAngles = localEulerAngles;

		this.dist = this.drone.position - base.transform.position;
		this.dis = dist.magnitude;

		// The shadow is placed once per activation, only within 125 units and only while the
		// pickup sits at or below local height 10. Its height is -4.2 when the pickup is below 10
		// and -9.2 when it is exactly 10.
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

		// The collected flag limits the award to a single frame. For example, CoinMirror 3 with
		// the double multiplier active gives 3 * 2 = 6, which is added to both the run's coin
		// metric and the wallet.
		if(this.dis <= 8 && !collected)
        {
			coinMultiplier = Core.Singleton<Wallet>.Instance.CoinMirror;
			collected = true;
			arkCellsCollected = (uint)(coinMultiplier * (1 * (!Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].IsActive ? 1 : 2)));
			coinCollectedFX.SetActive(true);
			Core.Singleton<Metrics>.Instance.OneTimeCoinsCollected += (long)arkCellsCollected;
			Core.Singleton<Wallet>.Instance.CoinCount += (long)arkCellsCollected;
			Core.Singleton<Metrics>.Instance.CoinsPicked += 1;
			soundController.arkCellCollected();
			destroy();
        }

		// Once magnetised, the pickup homes in on the scooter every frame. SmoothDamp closes the
		// gap over roughly 0.15 seconds and keeps its running velocity in coinvelo.
		if (this.magnetised)
			transform.position = Vector3.SmoothDamp(base.transform.position, this.drone.position, ref this.coinvelo, 0.15f);
		else if (this.dis < 90 )
		{
			if (!magnetised)
			{
				if (Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].IsActive)
				{
					magnetised = true;
					// Unparenting stops the former parent's movement from carrying the pickup, so
					// only the SmoothDamp pull moves it from here on.
					base.transform.parent = null;
				}
			}
		}

		// Pickups that pass 90 units behind the origin without being collected are recycled.
		if (base.transform.position.z < -90)
			destroy();
	}

	public virtual void destroy()
    {
		this.shadow.SetActive(false);
		this.free();
	}
}
