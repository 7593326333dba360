// The game's scene, built in code as a Unity scene would load it: each object made inactive, its
// scripts added and their fields set, then activated in order. Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// The layer of the ground box. The rider's mask is built from it as 1 &lt;&lt; 8, so the two
	/// stay in step.
	/// </summary>
	public const int GroundLayer = 8;

	/// <summary>
	/// Every object made without a parent, in creation order. Get searches these first because
	/// GameObject.Find, its fallback, cannot see inactive objects.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>An object of the scene by name, active or not.</summary>
	public static GameObject Get(string name)
	{
		// A name with a slash is split once. The part before the slash is looked up as a whole
		// object, and the rest is a path below it for Transform.Find, as in "GameScreen/Panel".
		string[] path = name.Split(new[] { '/' }, 2);
		if (path.Length > 1)
		{
			Transform found = Get(path[0]) ? Get(path[0]).transform.Find(path[1]) : null;
			return found ? found.gameObject : null;
		}
		// Roots that were destroyed are skipped. Each root is matched by its own name and then
		// through its descendants, so the earliest root holding the name wins.
		foreach (GameObject root in roots.Where(r => r))
		{
			if (root.name == name)
			{
				return root;
			}
			Transform found = Search(root.transform, name);
			if (found)
			{
				return found.gameObject;
			}
		}
		return GameObject.Find(name);
	}

	static Transform Search(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			// Depth first: a child's whole subtree is searched before its next sibling.
			Transform found = child.name == name ? child : Search(child, name);
			if (found)
			{
				return found;
			}
		}
		return null;
	}

	static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		// Objects start inactive, so scripts added afterwards do not wake before their fields are
		// set; the caller decides when to turn them on.
		go.SetActive(false);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		// Only parentless objects become roots that Get can search directly.
		if (null == parent)
		{
			roots.Add(go);
		}
		return go;
	}

	/// <summary>
	/// Unlike Make, Child activates the new object at once. It still waits to wake until its parent
	/// is active.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = Make(name, parent.transform);
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		go.SetActive(true);
		return go;
	}

	/// <summary>Gives each unset reference field a child of its name (a GameObject starts hidden), and each array the given length.</summary>
	static T Fill<T>(T script, int arrayLength = 0) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Skips fields already holding a live object, and fields typed as plain Component,
			// which give no concrete type to add.
			if (f.GetValue(script) is UnityEngine.Object existing && existing || f.FieldType == typeof(Component))
			{
				continue;
			}
			// An empty array field of GameObjects or components gets arrayLength elements named
			// after the field plus an index, such as texts0 and texts1. With the default length of
			// 0, an empty array is stored.
			if (f.FieldType.IsArray && (f.FieldType.GetElementType() == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType.GetElementType())) && null == f.GetValue(script))
			{
				Array array = Array.CreateInstance(f.FieldType.GetElementType(), arrayLength);
				for (int i = 0; i < arrayLength; i++)
				{
					array.SetValue(Made(script.gameObject, f.Name + i, f.FieldType.GetElementType()), i);
				}
				f.SetValue(script, array);
			}
			else if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))
			{
				// A single GameObject or component field gets one child named after the field.
				f.SetValue(script, Made(script.gameObject, f.Name, f.FieldType));
			}
		}
		return script;
	}

	static object Made(GameObject parent, string name, Type type)
	{
		// A plain GameObject comes from Make and so starts hidden; a component comes from Child,
		// whose object is active.
		if (type == typeof(GameObject))
		{
			return Make(name, parent.transform);
		}
		// Every GameObject already has a Transform, so none is added and the child's own Transform
		// is returned.
		GameObject go = Child(parent, name, type == typeof(Transform) ? new Type[0] : new[] { type });
		return go.GetComponent(type);
	}

	static Sprite BlankSprite()
	{
		// A 4 by 4 white texture with its pivot at the centre gives images and icons something to
		// draw.
		Texture2D texture = new Texture2D(4, 4);
		texture.SetPixels(Enumerable.Repeat(Color.white, 16).ToArray());
		return Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
	}

	/// <summary>Builds the scene and starts it, as Unity loads the game's scene.</summary>
	public static void Build()
	{
		// Emptying the list keeps a repeated Build from searching the roots of an earlier build.
		roots.Clear();
		// Objects listed here are switched on together at the end, in list order. Every other root
		// stays hidden until an open command shows it.
		List<GameObject> startActive = new List<GameObject>();

		// Named Core so that Singleton<T>.Instance finds this object by name and adds the managers
		// to it, instead of making a new one.
		GameObject core = Make("Core");
		core.AddComponent<Init>();
		startActive.Add(core);

		// The interface that the riding scripts reach by name
		GameObject ui = Make("UIManager");
		UiManager uiManager = ui.AddComponent<UiManager>();
		Fill(ui.AddComponent<SoundController>());
		InGameUI inGameUI = ui.AddComponent<InGameUI>();
		GameObject gameScreen = Make("GameScreen");
		GameObject panel = Make("Panel", gameScreen.transform);
		// Fill gives the panel hidden pauseButton and jumpAndDuckPopUp children. The pause button
		// is shown at once, while the popup stays hidden.
		Fill(panel.AddComponent<GameScreen>()).pauseButton.SetActive(true);
		// The panel is active, but its parent GameScreen stays off until the final loop.
		// InGameUI.showPauseButton reaches the panel by the path GameScreen/Panel.
		panel.SetActive(true);
		GameObject mainScreen = Make("MainScreen");
		startActive.AddRange(new[] { ui, gameScreen, mainScreen });

		GameObject road = Make("RoadManager");
		roadManager roadMan = road.AddComponent<roadManager>();
		GameObject obstacles = Make("ObstaclesManager");
		obstacles.AddComponent<obstacleManager>();
		GameObject ground = Make("Straight_Road_00");
		// The ground collider sits on GroundLayer and is 100 wide by 2000 long. Its 1-unit height
		// is centred half a unit down, so its top face is at y 0.
		GameObject groundBox = Child(ground, "Ground", typeof(Collider));
		groundBox.layer = GroundLayer;
		groundBox.GetComponent<Collider>().size = new Vector3(100, 1, 2000);
		groundBox.transform.localPosition = new Vector3(0, -0.5f, 0);
		startActive.AddRange(new[] { road, obstacles, ground });

		// The rider, the character and the crash props
		GameObject human = Make("HumanCharacter");
		Child(human, "Animator", typeof(Animator));
		GameObject helmet = Child(human, "Helmet");
		helmet.tag = "Helmet";
		// Each helmet model is a hidden child under the tagged Helmet object.
		foreach (string model in new[] { "Helmet_USA", "Helmet_Army", "Helmet_PinkFlower", "Helmet_SpeedRacer", "Helmet_JollyJock", "Helmet_BoldBiker", "Helmet_IronMan" })
		{
			Make(model, helmet.transform);
		}
		Child(human, "Hair").tag = "Hair";
		GameObject crash = Make("CrashCharacters");
		// Five crash figures, CrashCharacter0 to CrashCharacter4, each with an Animator. The rider
		// gets these Animators in the same order.
		GameObject[] crashCharacters = Enumerable.Range(0, 5).Select(i => Make("CrashCharacter" + i, crash.transform)).ToArray();
		foreach (GameObject c in crashCharacters)
		{
			c.AddComponent<Animator>();
		}
		GameObject camTarget = Make("CamTarget");
		GameObject cam = Make("Main Camera");
		gameCam camera = cam.AddComponent<gameCam>();
		camera.target = camTarget.transform;
		camera.move = true;
		// The camera holds 20 above and 40 behind its target. A target at (0, 3, 10) puts the
		// camera at (0, 23, -30).
		camera.offset = new Vector3(0, 20, -40);
		GameObject sky = Make("SkyBox");
		sky.AddComponent<SkyBoxSphere>().roadman = roadMan;
		GameObject cops = Make("Cops");
		GameObject cop = Child(cops, "Cop", typeof(Animator));
		cops.AddComponent<enemyDrones>().chasingCop = cop.GetComponent<Animator>();
		GameObject dead = Make("DeadReplacement");
		dead.AddComponent<Rigidbody>().isKinematic = true;
		GameObject feedback = Make("PlayerFeedback");
		FeedbackTextManager feedbackText = feedback.AddComponent<FeedbackTextManager>();
		feedbackText.feedbackText = Make("FeedbackText", feedback.transform);
		feedbackText.feedbackText.AddComponent<Text>();
		feedbackText.feedbackText.AddComponent<Animator>();
		startActive.AddRange(new[] { human, crash, camTarget, cam, sky, cops, feedback });

		GameObject riderRoot = Make("Rider");
		GameObject drone = Child(riderRoot, "Drone", typeof(Animator));
		// The drone sits 3 units above the rider root, the same height as the coins below.
		drone.transform.localPosition = new Vector3(0, 3, 0);
		GameObject mesh = Child(drone, "Scooter_Mesh");
		GameObject colliderPosition = Child(mesh, "ColliderPosition");
		GameObject joint = Child(mesh, "Joint");
		GameObject model3d = Child(mesh, "Model");

		// Collider_Objects is a root of its own, not a child of the drone, and Colliders_script is
		// handed ColliderPosition.
		GameObject colliders = Make("Collider_Objects");
		Colliders_script collidersScript = colliders.AddComponent<Colliders_script>();
		collidersScript.drone = colliderPosition.transform;
		// These are the colliders that collision, collisionL and CopCollider flag on contact; the
		// rider is handed the front, left and right ones.
		collision front = Child(colliders, "DroneFrontCollider", typeof(Collider)).AddComponent<collision>();
		front.powerupCollectFX = Make("PowerupCollectFX", front.transform);
		collisionL left = Child(colliders, "DroneLCollider", typeof(Collider)).AddComponent<collisionL>();
		collisionL right = Child(colliders, "DroneRCollider", typeof(Collider)).AddComponent<collisionL>();
		Child(colliders, "DroneCopCollider", typeof(Collider)).AddComponent<CopCollider>();
		startActive.Add(colliders);

		// These are set by hand before Fill, which fills only what is still empty. The remaining
		// UiManager fields, such as saveMePanel, get hidden children named after them.
		uiManager.drone = drone;
		uiManager.gameScreen = gameScreen;
		uiManager.mainScreen = mainScreen;
		uiManager.gameScreenPanel = panel;
		uiManager.humanCharacter = human;
		uiManager.crashCharacters = crashCharacters;
		Fill(uiManager);

		droneScript rider = riderRoot.AddComponent<droneScript>();
		rider.droneDum = drone.transform;
		rider.banko = drone.transform;
		rider.joint = joint.transform;
		rider.camTarget = camTarget.transform;
		rider.cam = cam;
		rider.skyBox = sky.GetComponent<SkyBoxSphere>();
		rider.roadMan = roadMan;
		rider.colf = front;
		rider.colL = left;
		rider.colR = right;
		rider.UiMan = uiManager;
		rider.sC = ui.GetComponent<SoundController>();
		rider.chasingCop = cop.GetComponent<Animator>();
		rider.deadReplacement = dead;
		rider.droneModel = model3d;
		rider.playerFeedback = feedback;
		rider.charCrashAnim = crashCharacters.Select(c => c.GetComponent<Animator>()).ToArray();
		// The mask selects only the ground layer: 1 << 8 is 256.
		rider.mask = 1 << GroundLayer;
		rider.speed = 10;
		// Runs after the hand-set fields, so only the rider's remaining reference fields get
		// children.
		Fill(rider);
		startActive.Add(riderRoot);

		// Pickups, obstacles and scenery, placed on the road ahead of and behind the rider
		foreach (var (name, position) in new[] { ("Coin", new Vector3(0, 3, 5)), ("CoinFar", new Vector3(18, 3, 60)), ("CoinBehind", new Vector3(0, 3, -95)) })
		{
			GameObject coin = Make(name, null, position);
			ArkCellScript cell = coin.AddComponent<ArkCellScript>();
			cell.shadow = Make("shadow", coin.transform);
			cell.coinCollectedFX = Make("coinCollectedFX", coin.transform);
			cell.coinCollectedFX.AddComponent<CoinCollectFX>();
		}
		// The heart shares the first coin's spot.
		GameObject heart = Make("Heart", null, new Vector3(0, 3, 5));
		heart.AddComponent<Heart>().shadow = Make("shadow", heart.transform);
		// There is a bus 150 ahead and another 100 behind, each with a 10 by 10 by 30 collider,
		// handed to ObstaclesManager through setContainer.
		foreach (var (name, z) in new[] { ("Bus", 150f), ("PassedBus", -100f) })
		{
			GameObject bus = Make(name, null, new Vector3(0, 0, z));
			bus.AddComponent<Collider>().size = new Vector3(10, 10, 30);
			Child(bus, "worker_Drone", typeof(Animator));
			BusHorizontal busScript = bus.AddComponent<BusHorizontal>();
			busScript.obstacle = Child(bus, "obstacle");
			busScript.setContainer(obstacles);
		}
		// Ramps sit 30 ahead and 5 behind. A collider carrying RampScript makes
		// collision.OnTriggerEnter start the ramp jump instead of marking a hit.
		foreach (var (name, z) in new[] { ("Ramp", 30f), ("RampBehind", -5f) })
		{
			GameObject ramp = Make(name, null, new Vector3(0, 0, z));
			ramp.AddComponent<Collider>();
			ramp.AddComponent<RampScript>().setContainer(obstacles);
		}
		GameObject skyDrive = Make("SkyDrive");
		skyDrive.AddComponent<SkyDrive>();
		GameObject exhaust = Make("Exhaust");
		exhaust.AddComponent<ParticleSystem>();
		exhaust.AddComponent<ScooterExust>();
		GameObject countDownPanel = Make("CountDownPanel");
		GameObject countDown = Child(countDownPanel, "CountDown");
		countDown.AddComponent<CountDown>().ingameUI = inGameUI;
		startActive.AddRange(new[] { skyDrive, exhaust });

		// The power-up meters and the screens, hidden until opened
		GameObject meters = Make("PowerupMeters");
		PowerupMeterManager meterManager = meters.AddComponent<PowerupMeterManager>();
		// Each meter gets a Clock child with an Image, which PowerupMeterMetadata looks up by that
		// name. The meter goes into the manager field of the same name, so these strings must
		// match PowerupMeterManager's fields, or GetField returns null.
		foreach (string name in new[] { "meter2X", "meterShield", "meterMagnet", "meterSkyBoost" })
		{
			GameObject meter = Make(name, meters.transform);
			Child(meter, "Clock", typeof(Image));
			typeof(PowerupMeterManager).GetField(name).SetValue(meterManager, meter);
		}
		// Runs after the four meters are set, so it makes only the other fields, with arrays of
		// three.
		Fill(meterManager, 3);
		foreach (GameObject position in meterManager.powerUpMeterPositions)
		{
			position.SetActive(true);
			// The meter positions are shown and stacked 60 apart downward: index 0 at y 0, index 1
			// at -60 and index 2 at -120.
			position.transform.localPosition = new Vector3(0, -60 * Array.IndexOf(meterManager.powerUpMeterPositions, position), 0);
		}
		startActive.Add(meters);

		// The screens from here on are not in startActive, apart from the last two objects, so
		// they stay hidden until opened.
		Fill(Make("MissionScreen").AddComponent<MissionScreen>(), 3);
		Fill(Make("MissionStatus").AddComponent<MissionStatus>(), 3);

		// Arrays of five give the five upgrade buttons that each get a Button component.
		UpgradeScreen upgrade = Fill(Make("UpgradeScreen").AddComponent<UpgradeScreen>(), 5);
		foreach (GameObject button in new[] { upgrade.magnetUpButton, upgrade.helmetUpButton, upgrade.skydriveUpButton, upgrade.multiplierUpButton, upgrade.skyBoostUpButton })
		{
			button.AddComponent<Button>();
		}

		GameObject characters = Make("CharacterScreen");
		characters.AddComponent<AudioSource>();
		CharacterScreen characterScreen = characters.AddComponent<CharacterScreen>();
		// Set before Fill so that Fill leaves characterPanel alone.
		characterScreen.characterPanel = Child(characters, "CharacterPanel", typeof(RectTransform));
		Fill(characterScreen, 5);
		foreach (GameObject model in characterScreen.characterModels)
		{
			// Each character model gets a Character/Animator path, two levels deep.
			Child(Child(model, "Character"), "Animator", typeof(Animator));
		}

		GameObject daily = Make("DailyBonus");
		// Seven daily bonus slots, each reward given a Button.
		DailyBonusManager dailyBonus = Fill(daily.AddComponent<DailyBonusManager>(), 7);
		foreach (GameObject reward in dailyBonus.dailyBonusRewardCollect)
		{
			reward.AddComponent<Button>();
		}

		Fill(Make("SettingsScreen").AddComponent<SettingsScreen>());

		GameObject scoreBoard = Make("ScoreBoard");
		scoreBoard.AddComponent<Animator>();
		scoreBoard.AddComponent<ScoreBoardScreen>();
		ScoreboardResize resize = Fill(Make("ScoreboardResize").AddComponent<ScoreboardResize>());
		resize.scoreTutorialPanel1.AddComponent<Text>();

		GameObject leaderboard = Make("Leaderboard");
		leaderboard.AddComponent<RectTransform>();
		// Four leaderboard rows, each shown and given Name, Score, Image and Photo children, plus
		// five blank player icons.
		FakeLeaderboard board = Fill(leaderboard.AddComponent<FakeLeaderboard>(), 4);
		foreach (GameObject player in board.players)
		{
			player.SetActive(true);
			Child(player, "Name", typeof(Text));
			Child(player, "Score", typeof(Text));
			Child(player, "Image", typeof(Image));
			Child(player, "Photo", typeof(Image));
		}
		board.playerIconList = Enumerable.Range(0, 5).Select(i => BlankSprite()).ToArray();
		ScoreboardBackground background = leaderboard.AddComponent<ScoreboardBackground>();
		background.scrollImage = Child(leaderboard, "ScrollImage", typeof(RectTransform));

		GameObject alert = Make("AlertScreen");
		AlertScreen alertScreen = alert.AddComponent<AlertScreen>();
		// The alert screen points at its own object, so Fill makes no child for that field.
		alertScreen.alertScreen = alert;
		Fill(alertScreen);
		Fill(Make("GenericAlertScreen").AddComponent<GenericAlertScreen>());

		GameObject share = Make("ShareScreenshot");
		share.AddComponent<ShareScreenshot>();
		GameObject skew = Make("SkewUI");
		SkewUI skewUI = skew.AddComponent<SkewUI>();
		skewUI.sprite = BlankSprite();
		// A 200 by 60 rectangle whose corner heights are set to 20 and -20.
		skewUI.rectTransform.sizeDelta = new Vector2(200, 60);
		skewUI.leftTopH = 20;
		skewUI.rightButtomH = -20;
		startActive.AddRange(new[] { share, skew });

		// Activation follows list order, with Core first, so its Init wakes before UIManager and
		// every later root.
		foreach (GameObject go in startActive)
		{
			go.SetActive(true);
		}
	}
}
