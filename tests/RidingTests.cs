/*
 * Drives a run in the scene that Scene.Build makes, feeding input the way the device would. Swipe
 * and Gesture give one touch per frame. Touch sends OnTriggerEnter and OnTriggerExit to a named
 * object with another object's collider, as the physics would. Ride starts the run and waits past
 * the rider's start. The tests then read droneScript fields, named scene objects and the Core
 * singletons.
 */
using System.Linq;
using Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 7 to 11, 13, 14, 16 and 17: a run in the game's scene, driven by touches and touches of the physics.</summary>
public class RidingTests : Play
{
	/// <summary>
	/// Set by Ride: the droneScript on the scene's Rider.
	/// </summary>
	droneScript rider;

	/// <summary>The scene loads, a run starts and the rider takes input after its 4 s start.</summary>
	void Ride()
	{
		Scene.Build();
		Frames(1);
		rider = Scene.Get("Rider").GetComponent<droneScript>();
		GameStateManager.Instance.GameStart();
		// 250 frames at 1/60 s is about 4.17 s, just past the rider's 4 s start.
		Frames(250);
	}

	static void Swipe(float dx, float dy)
	{
		Vector2 at = new Vector2(360, 640);
		// Three frames: Began at the point, Moved by (dx, dy), then Ended there.
		Gesture(new Touch { position = at, phase = TouchPhase.Began, tapCount = 1 },
			new Touch { position = at + new Vector2(dx, dy), phase = TouchPhase.Moved, tapCount = 1 },
			new Touch { position = at + new Vector2(dx, dy), phase = TouchPhase.Ended, tapCount = 1 });
	}

	/// <summary>A brief contact, as the physics reports it: enter, a frame, exit.</summary>
	static void Touch(string obj, string other)
	{
		Collider collider = Scene.Get(other).GetComponent<Collider>();
		// DontRequireReceiver lets the message reach an object that has no such handler without an
		// error.
		Scene.Get(obj).SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
		Frames(1);
		Scene.Get(obj).SendMessage("OnTriggerExit", collider, SendMessageOptions.DontRequireReceiver);
	}

	static PowerUp Get(string name)
	{
		return PowerUpManager.Instance[name];
	}

	[Fact]
	public void SwipesChangeLaneJumpAndDuckAndTheScoreFollowsTheDistance()
	{
		Ride();
		Transform lane = Scene.Get("Drone").transform;

		// From the middle lane, one left swipe goes to x = -18 and two rights go to +18, so the
		// lanes are 18 apart. The 30 frames (0.5 s) after each swipe let the move finish.
		Swipe(-100, 0);
		Frames(30);
		Assert.Equal(-18f, lane.localPosition.x, 1);
		Swipe(100, 0);
		Frames(30);
		Swipe(100, 0);
		Frames(30);
		Assert.Equal(18f, lane.localPosition.x, 1);
		Swipe(0, 100);
		Frames(50);
		Swipe(0, -100);
		Frames(50);

		System.Collections.Generic.List<Core.Missions.Task> tasks = MissionManager.Instance.CurrentMission.tasks;
		Assert.Equal(1, tasks[0].Achieved);
		Assert.Equal(1, tasks[1].Achieved);
		// The cast comes before the times 10, so a distance of 120.7 gives a score of 1200.
		Assert.Equal((int)rider.dist * 10, tasks[2].Achieved);
		Assert.True(rider.dist > 100);
	}

	[Fact]
	public void JumpsAreAtLeast075SecondsApartAndDucks03()
	{
		Ride();

		// The second jump comes 20 frames (about 0.33 s) after the first, under 0.75 s, so it is
		// dropped; the third comes over 50 frames later and counts, giving 2. The two ducks come
		// only about 5 frames apart, yet the rider is still ducking.
		Swipe(0, 100);
		Frames(20);
		Swipe(0, 100);
		Frames(50);
		Swipe(0, 100);
		Swipe(0, -100);
		Frames(5);
		Swipe(0, -100);

		Assert.Equal(2, MissionManager.Instance.CurrentMission.tasks[0].Achieved);
		Assert.Equal(2, AchievementManager.Instance.achievementJump);
		Assert.True(rider.ducking);

		// The tutorial's jump step: one swipe whose finger moves on for several frames jumps once.
		Scene.Get("Straight_Road_00").name = "Straight_Road_Tutorial_5";
		// The rename and Tlorr = 2 set up that step. Began followed by three Moved frames then
		// raises achievementJump only from 2 to 3.
		rider.Tlorr = 2;
		Frames(50);
		Vector2 at = new Vector2(360, 640);
		Gesture(new Touch { position = at, phase = TouchPhase.Began, tapCount = 1 },
			new Touch { position = at + new Vector2(0, 50), phase = TouchPhase.Moved, tapCount = 1 },
			new Touch { position = at + new Vector2(0, 100), phase = TouchPhase.Moved, tapCount = 1 },
			new Touch { position = at + new Vector2(0, 150), phase = TouchPhase.Moved, tapCount = 1 });
		Assert.Equal(3, AchievementManager.Instance.achievementJump);
	}

	[Fact]
	public void ADoubleTapSpendsAHelmetOnTheShieldUntilItRunsOut()
	{
		Ride();

		// tapCount 2 on Began is the double tap. The shield starts, helmets drop from 5 to 4, the
		// helmet shows and the hair scales to zero. 600 frames (10 s) later all of this is undone.
		Gesture(new Touch { position = new Vector2(360, 640), phase = TouchPhase.Began, tapCount = 2 },
			new Touch { position = new Vector2(360, 640), phase = TouchPhase.Ended, tapCount = 2 });

		Assert.True(Get("Shield").IsActive);
		Assert.Equal(4, Wallet.Instance.HelmetCount);
		Assert.True(Scene.Get("Helmet_Army").activeSelf);
		Assert.Equal(Vector3.zero, Scene.Get("Hair").transform.localScale);
		Frames(600);
		Assert.False(Get("Shield").IsActive);
		Assert.False(Scene.Get("Helmet_Army").activeSelf);
		Assert.Equal(Vector3.one, Scene.Get("Hair").transform.localScale);
		Assert.Equal(1, AchievementManager.Instance.achievementHelmetsUse);
	}

	[Fact]
	public void ASideHitStumblesAndASecondWithinFiveSecondsCrashes()
	{
		Ride();
		int saveMe = 0;
		GameStateManager.Instance.OnSaveMeDisplay += () => saveMe++;
		Get("Magnet").Activate();
		Scene.Get("Bus").SetActive(true);

		// A hit on the left side collider stumbles once without a crash. A right side hit 60
		// frames (1 s) later, within 5 s, crashes: the road stops, the running magnet ends, the
		// crash model and the cops' crash animation show, and 100 frames on the save-me panel
		// appears once.
		Touch("DroneLCollider", "Bus");
		Frames(2);
		Assert.Equal(1, rider.stumble);
		Assert.True(rider.chasingCop.GetBool("stumble"));
		Assert.True(Scene.Get("FeedbackText").activeSelf);
		Assert.False(rider.isCrashed);
		Frames(60);
		Assert.False(rider.isCrashed);
		Assert.Equal(1, rider.stumble);
		Touch("DroneRCollider", "Bus");
		Frames(10);

		Assert.True(rider.isCrashed);
		Assert.Equal(0, Scene.Get("RoadManager").GetComponent<roadManager>().speed);
		Assert.False(Get("Magnet").IsActive);
		Assert.True(Scene.Get("CrashCharacter0").activeSelf);
		Assert.True(Scene.Get("Cops").GetComponent<enemyDrones>().chasingCop.GetBool("crash"));
		Frames(100);
		Assert.True(Scene.Get("saveMePanel").activeSelf);
		Assert.Equal(1, saveMe);
	}

	[Fact]
	public void StumblesFiveSecondsApartOrOffTheEdgeDoNotCrashButAFrontHitDoes()
	{
		Ride();
		Scene.Get("Bus").SetActive(true);

		// The second left swipe tries to leave the left lane and stumbles at the edge. 320 frames
		// (about 5.3 s) later that stumble has cleared, so a side hit only stumbles, while a front
		// hit crashes.
		Swipe(-100, 0);
		Frames(70);
		Swipe(-100, 0);
		Frames(2);
		Assert.Equal(1, rider.stumble);
		Assert.True(rider.outerstumble);
		Frames(320);
		Assert.Equal(0, rider.stumble);
		Assert.Equal(2f, Scene.Get("RoadManager").GetComponent<roadManager>().speed);
		Touch("DroneLCollider", "Bus");
		Frames(2);
		Assert.False(rider.isCrashed);

		Touch("DroneFrontCollider", "Bus");
		Frames(2);
		Assert.True(rider.isCrashed);
	}

	[Fact]
	public void CoinsAddTheMirrorTwiceUnder2XTheMagnetPullsThemAndPassedOnesRecycle()
	{
		Ride();

		Scene.Get("Coin").SetActive(true);
		Frames(1);
		// One coin adds 1. Under 2X the same coin adds 2, from 3301 to 3303, and
		// OneTimeCoinsCollected counts 1 + 2 = 3.
		Assert.Equal(3301, Wallet.Instance.CoinCount);
		Get("TwoXMultiplier").Activate();
		Scene.Get("Coin").SetActive(true);
		Frames(1);
		Assert.Equal(3303, Wallet.Instance.CoinCount);
		Assert.Equal(3, Metrics.Instance.OneTimeCoinsCollected);

		Scene.Get("CoinFar").SetActive(true);
		// CoinFar stays out of the magnet's reach until the magnet runs. Within 60 frames it is
		// then pulled in and paid, still doubled, from 3303 to 3305.
		Frames(10);
		Assert.False(Scene.Get("CoinFar").GetComponent<ArkCellScript>().magnetised);
		Get("Magnet").Activate();
		Frames(60);
		Assert.False(Scene.Get("CoinFar").activeSelf);
		Assert.Equal(3305, Wallet.Instance.CoinCount);

		// A coin behind the rider is recycled without pay.
		Scene.Get("CoinBehind").SetActive(true);
		Frames(1);
		Assert.False(Scene.Get("CoinBehind").activeSelf);
		Assert.Equal(3305, Wallet.Instance.CoinCount);
	}

	[Fact]
	public void AHeartAddsAHeartAndCountsForTheHeartMission()
	{
		// The first build and frame launch the game so that QuitAtMission can save mission 3,
		// whose third task a heart completes. Ride then builds the scene on that save.
		Scene.Build();
		Frames(1);
		QuitAtMission(3);
		Ride();

		Scene.Get("Heart").SetActive(true);
		Frames(1);

		Assert.Equal(11, Wallet.Instance.HeartCount);
		Assert.Equal(1, Metrics.Instance.OneTimeHeartsCollected);
		Assert.True(MissionManager.Instance.CurrentMission.tasks[2].IsComplete);
		Assert.False(Scene.Get("Heart").activeSelf);
	}

	[Fact]
	public void ActiveMetersShowTheirClockInTheLowestSlots()
	{
		Ride();
		GameObject magnet = Scene.Get("meterMagnet"), skyBoost = Scene.Get("meterSkyBoost");
		GameObject[] slots = Scene.Get("PowerupMeters").GetComponent<PowerupMeterManager>().powerUpMeterPositions;

		Get("Magnet").Activate();
		Get("Booster").Activate();
		// 60 frames is 1 s of the magnet's level 0 run of about 5 s, so its clock fills about 1 -
		// 1/5 = 0.8. Meters take the slots in activation order and close up when one stops.
		Frames(60);

		Assert.True(magnet.activeSelf);
		Assert.True(skyBoost.activeSelf);
		Assert.False(Scene.Get("meter2X").activeSelf);
		Assert.InRange(magnet.transform.Find("Clock").GetComponent<Image>().fillAmount, 0.75f, 0.85f);
		Assert.Equal(slots[0].transform.position, magnet.transform.position);
		Assert.Equal(slots[1].transform.position, skyBoost.transform.position);
		Get("Magnet").Deactivate();
		Frames(1);
		Assert.False(magnet.activeSelf);
		Assert.Equal(slots[0].transform.position, skyBoost.transform.position);
		// Collected again while it runs: the clock starts over with the power-up.
		Get("Booster").Activate();
		Frames(60);
		Assert.InRange(skyBoost.transform.Find("Clock").GetComponent<Image>().fillAmount, 0.75f, 0.85f);
	}

	[Fact]
	public void ARampJumpStartsSkyDriveAndLaysACoinTrailInTheRidersLane()
	{
		Ride();
		Swipe(100, 0);
		Frames(30);

		// From the right lane at x = 18, the ramp starts SkyDrive and doubles the road speed from
		// 2 to 4. It also lays 49 to 58 coins in that lane at height 48, which the rider collects
		// within 120 frames.
		Touch("DroneFrontCollider", "Ramp");
		Frames(2);

		Assert.True(Get("SkyDrive").IsActive);
		Assert.Equal(4f, Scene.Get("RoadManager").GetComponent<roadManager>().speed);
		Assert.False(rider.isCrashed);
		Assert.Equal(1, Metrics.Instance.OneTimeFlyOversTaken);
		Transform trail = Scene.Get("SkyDrive").transform;
		Assert.InRange(PowerUpManager.Instance.coinPoolX.Count(c => c.activeSelf), 49, 49 + 9);
		Assert.Equal(18f, trail.GetChild(0).localPosition.x);
		Assert.Equal(48f, trail.GetChild(0).localPosition.y);
		Frames(120);
		Assert.True(Wallet.Instance.CoinCount > 3300);
	}

	[Fact]
	public void ObstaclesRunAndRecycleAndTheSceneryMoves()
	{
		Scene.Build();
		Frames(1);
		QuitAtMission(6);
		Ride();
		GameObject obstacles = Scene.Get("ObstaclesManager");

		// A bus already passed is recycled under ObstaclesManager and counts for mission 6's first
		// task. The ramp behind is recycled, but the one ahead stays. A curvature of 0.002 turns
		// the SkyBox to 0.5 degrees in one frame.
		Scene.Get("Bus").SetActive(true);
		Scene.Get("PassedBus").SetActive(true);
		Scene.Get("RampBehind").SetActive(true);
		Scene.Get("Ramp").SetActive(true);
		Scene.Get("RoadManager").GetComponent<roadManager>().curvature = 0.002f;
		Frames(1);

		Assert.True(Scene.Get("worker_Drone").GetComponent<Animator>().GetBool("startRun"));
		Assert.False(Scene.Get("PassedBus").activeSelf);
		Assert.Equal(obstacles.transform, Scene.Get("PassedBus").transform.parent);
		Assert.Equal(1, MissionManager.Instance.CurrentMission.tasks[0].Achieved);
		Assert.Equal(obstacles.transform, Scene.Get("RampBehind").transform.parent);
		Assert.True(Scene.Get("Ramp").activeSelf);
		Assert.Equal(0.5f, Scene.Get("SkyBox").transform.localEulerAngles.y, 3);

		Frames(310);
		Assert.True(Scene.Get("Exhaust").GetComponent<ParticleSystem>().enableEmission);
		// CountDown.Disable must undo a pause: timeScale goes back to 1 and the panel is hidden.
		Time.timeScale = 0;
		Scene.Get("CountDownPanel").SetActive(true);
		Scene.Get("CountDown").GetComponent<CountDown>().Disable();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Scene.Get("CountDownPanel").activeSelf);
	}

	[Fact]
	public void TheRoadTakesEachLevelsSpeedAsTheRunGoesOn()
	{
		Ride();
		roadManager road = Scene.Get("RoadManager").GetComponent<roadManager>();
		Assert.Equal(2f, road.speed);

		// 1620 frames is 27 s, enough to reach level 1 at speed 2.5. A new run returns to level 0
		// at speed 2.
		Frames(1620);

		Assert.Equal(1, LevelManager.Instance.CurrentLevelIndex);
		Assert.Equal(2.5f, road.speed);
		GameStateManager.Instance.GameEnd();
		GameStateManager.Instance.GameStart();
		Assert.Equal(0, LevelManager.Instance.CurrentLevelIndex);
		Assert.Equal(2f, road.speed);
	}

	[Fact]
	public void FeedbackTextsComeFromTheLinesOfTheirMoment()
	{
		Ride();
		FeedbackTextManager feedback = Scene.Get("PlayerFeedback").GetComponent<FeedbackTextManager>();
		Text shown = Scene.Get("FeedbackText").GetComponent<Text>();

		// Each call shows a line from its own list or lists, so the text must be one of them;
		// level 2's line is fixed.
		feedback.LevelBeginningFeedbackText(1);
		Assert.Contains(shown.text, feedback.tinaFeedbackText);
		feedback.LevelFeedbackText(2);
		Assert.Equal("Amazing Run!", shown.text);
		feedback.rampJumpFeedbackText();
		Assert.Contains(shown.text, feedback.rampJumpFeedbackText_English.Concat(feedback.rampJumpFeedbackText_Hindi));
		feedback.comboUnderFlyoverFeedbackText();
		Assert.Contains(shown.text, feedback.comboUnderFlyover_English.Concat(feedback.comboUnderFlyover_Hindi));
		feedback.slideUnderCopText();
		Assert.Contains(shown.text, feedback.slideUnderCopText_English.Concat(feedback.slideUnderCopText_Hindi_Male));
		Assert.Equal(2, Scene.Get("FeedbackText").GetComponent<Animator>().GetInteger("State"));
	}
}
