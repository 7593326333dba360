/*
 * Runs the player vehicle of a three-lane runner, once per frame, while the game state manager
 * reports the game running. Update keeps the stumble timers, then calls checkposition, which
 * raycasts for the ground, sets the hover or boost height and places the camera target. After that
 * it adds distance and score, and once four seconds have passed since enabling it reads touch
 * input, moves the lane and checks collisions. Swipes set the target lane strap and reset
 * straptime, movest slides droneDum toward strap * 18, and vertical swipes start the jump or duck
 * coroutines. Side hits go through StumbleFun, front hits go to endgame, which stops the road and
 * starts the crash and save-me sequence; OnEnable resets all of this per run.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityScript.Lang;
using UnityEngine.UI;

[Serializable]
public class droneScript : MonoBehaviour
{
	/// <summary>
	/// Copied from the transform's world position by checkposition on each frame in which the
	/// vehicle has not crashed.
	/// </summary>
	public Vector3 dronePos;
	public GameObject ground;
	/// <summary>
	/// Long ground ray from droneDum, cast 14 units up and 75 long; its hit point sets the hover
	/// height and its collider sets ground and instaground.
	/// </summary>
	public RaycastHit wh;
	/// <summary>
	/// Short ray from joint that reaches about 0.84 below it; a hit while startlerp is armed begins
	/// the tunnel or ramp glide.
	/// </summary>
	public RaycastHit wh1;
	/// <summary>
	/// Ray from droneDum that reaches about 0.84 below it; when it misses, the vehicle is above the
	/// surface and is eased back down.
	/// </summary>
	public RaycastHit wh2;
	public GameObject shield;
	public bool linenExplo;
	public Transform droneDum;
	public LayerMask mask;
	public bool isCrashed;
	public bool isShieldCrashed;
	/// <summary>
	/// Progress of the current lane change in scaled seconds; a swipe resets it to 0 and movest
	/// advances it until it reaches maxstraptime.
	/// </summary>
	public float straptime = 2;
	public float straptimeY = 2;
	/// <summary>
	/// Target lane: -1, 0 or 1. movest multiplies it by 18 to get droneDum's local x.
	/// </summary>
	public float strap;
	public float strapvelo = 500;
	public float smoothstrap;
	public float strapy;
	public float maxstraptime = 0.3f;
	public float maxstraptimeY = 0.5f;
	/// <summary>
	/// Lane held before the last change; StumbleFun compares it with strap to tell which side a hit
	/// came from, and may snap strap back to it.
	/// </summary>
	public int prevstrap;
	/// <summary>
	/// Counts up only while moved is true; once it passes 1 second, Update sets prevstrap to the
	/// current lane and clears the flag.
	/// </summary>
	public float movedtime;
	public bool moved;
	public float jumM = 1;
	public bool jump;
	public bool jumpx;
	public bool jumpc = true;
	public float timejumpc;
	public float jumpSpeed = 5;
	public float prevjumptime;
	public float prevjumptimeD;
	/// <summary>
	/// Distance run so far, added to by ApplySteering and copied to UiMan as savemeDist by endgame.
	/// </summary>
	public float dist;
	/// <summary>
	/// 47 while SkyDrive is active, 77 while HeadStart is active, else 0; other code tests these
	/// exact values to tell which boost is running.
	/// </summary>
	public float boostHeight;
	public bool boost;
	public collision colf;
	public collisionL colL;
	public collisionL colR;
	/// <summary>
	/// Seconds since OnEnable; input and lane movement wait until it exceeds 4.
	/// </summary>
	public float delaystart;
	protected Vector3 gravity = Vector3.zero;
	public float gravityc;
	public Vector2 startPos;
	public float startTimeS;
	public string obname;
	public float jumpdiff;
	public float jumpdiffdown;
	public float jumpamount = 1;
	public Transform banko;
	public Transform joint;
	public Transform character;
	public float comfortZone = 6;
	public float maxSwipeTime = 2;
	/// <summary>
	/// Set once a swipe has caused an action, so a single touch triggers at most one lane change,
	/// jump or duck until the next Began phase.
	/// </summary>
	private bool swiped;
	public bool couldBeSwipe;
	/// <summary>
	/// Time of the last idle-animation pick or finger movement; GetInput picks a new idle pose
	/// after more than 2 seconds.
	/// </summary>
	public float prevtouchtime;
	public float ac = 0.5f;
	public string grname;
	public float dronebank;
	public float smoo;
	public Transform camTarget;
	public float relative;
	public GameObject cam;
	public SkyBoxSphere skyBox;
	public GameObject deadReplacement;
	private float resetTime = 3;
	private float resetTimer;
	public int falls;
	public bool fallen;
	public Animator chasingCop;
	public int speed;
	public UiManager UiMan;
	public GameObject droneModel;
	public GameObject bullet;
	public float velo;
	public bool duckbool;
	public int stumble;
	/// <summary>
	/// Seconds since the last stumble; once it passes 5 while stumbleCount is set, Update clears
	/// the stumble count and restores road speed.
	/// </summary>
	private float stumbleTime = 5;
	public bool stumbleCount;
	public bool stumbleStatus;
	/// <summary>
	/// Seconds since the last handled side hit; Check_If_Scooter_Is_Flipped ignores side hits until
	/// it exceeds 0.2, so one contact is not counted on several frames.
	/// </summary>
	public float stumbleTimeO;
	public bool outerstumble;
	public bool boostanim;
	public float shoottime;
	public bool shot;
	public GameObject lEngine;
	public GameObject rEngine;
	public roadManager roadMan;
	/// <summary>
	/// Road speed saved at a stumble; when the stumble window ends, the road goes back to the
	/// larger of this and the level speed.
	/// </summary>
	public float collideSpeed;
	public GameObject instaground;
	public Vector3 down = Vector3.up * -1;
	public bool rightleft;
	public bool jumpZ;
	public bool duckZ;
	public SoundController sC;
	public int shieldno;
	public GameObject Direction;
	/// <summary>
	/// Tutorial step selector; OnEnable sets it to -1, which matches no tutorial branch in
	/// GetInput.
	/// </summary>
	public int Tlorr;
	public GameObject pause;
	public GameObject training;
	public float swipeDirectiony;
	public float swipeDirectionx;
	/// <summary>
	/// Set while the vehicle glides along the ground of a tunnel or ramp; its height then follows
	/// the ground ray at a rate set by road speed.
	/// </summary>
	public bool lerp;
	/// <summary>
	/// Armed while the ground under the vehicle is tagged tunnel or skydriveRamp; lerp starts once
	/// wh1 also finds a surface.
	/// </summary>
	public bool startlerp;
	public bool isGlideOverRampTracked;
	public bool isGlideOverTunnelTracked;
	public float timeElapsed = 0;
	public GameObject coinCollectionText;
	public string groundtag;
	public TapForNextText cubeTapForNextText;
	public TapForNextText cubeTapForNextTextTuEight;
	public TapForNextText cubeTapForNextTextTuOO;
	public GameObject headStartButton;
	private InGameUI inGameUI;
	/// <summary>
	/// Minimum finger travel in screen pixels, on either axis, before a movement counts as a swipe;
	/// OnEnable sets it to 15.
	/// </summary>
	private float swipeThreshold;
	public takePower takepower;
	public takeTapFTUEProfileScreen takeTapFTUE;
	public GameObject skipIntro;
	public GameObject daubleTap;
	public int idlerandom;
	public float smoothdampSpeed;
	public Animation anim1;
	public Animation anim2;
	public bool ducking;
	public GameObject feedbackText;
	public GameObject FX;
	public GameObject exust;
	public bool exustOn;
	public bool trackInput;
	public bool doubleTap;
	public Animator[] charCrashAnim;
	public GameObject playerFeedback;
	public GameObject rocketBoostLeft;
	public GameObject rocketBoostRight;

	public virtual void Start()
	{
	}

	/// <summary>
	/// Resets the run state on each enable so that a reused object starts a new run clean, not
	/// crashed, not fallen and centred in lane 0.
	/// </summary>
	public virtual void OnEnable()
	{
		exustOn = false;
		exust.SetActive(false);
		Tlorr = -1;
		lerp = false;
		startlerp = false;
		// Saves the current road speed as the stumble baseline before any stumble has happened.
		collideSpeed = roadMan.speed;
		colL.hit = false;
		colR.hit = false;
		colf.hit = false;
		fallen = false;
		// Looks for the first ground from 4 units above droneDum, 25 units down; unlike
		// checkposition, ground is set here to the hit collider's own object, not its parent.
		Physics.Raycast(droneDum.position + Vector3.up * 4, down, out wh, 25, mask.value);
		// PlayerPrefs.GetInt gives 0 when the key has never been saved.
		shieldno = PlayerPrefs.GetInt("shieldnumber");
		// Starting at 2 puts stumbleTimeO above the 0.2 guard, so side hits count from the first
		// frame.
		stumbleTime = 2;
		stumbleTimeO = 2;
		gravityc = 0;
		delaystart = 0;
		skyBox.collide = false;
		isCrashed = false;
		isShieldCrashed = false;
		swiped = false;
		strap = 0;
		straptime = 0;
		dronebank = 0;
		dist = 0;
		timeElapsed = 0;
		strap = 0;
		jumpamount = 0;
		jump = false;
		outerstumble = false;
		ducking = false;
		linenExplo = false;
		stumbleStatus = false;
		trackInput = true;
		doubleTap = true;
		if (wh.collider != null) ground = wh.collider.gameObject;
		rocketBoostLeft.SetActive(false);
		rocketBoostRight.SetActive(false);
		inGameUI = (InGameUI)UiMan.GetComponent(typeof(InGameUI));
		training.SetActive(false);
		swipeThreshold = 15;
		// Later code reads the Animator component of this child of the selected human character to
		// drive the rider animations.
		character = UiMan.humanCharacter.transform.Find("Animator");
	}

	/// <summary>
	/// Called from every running Update. It positions the camera target, casts the three ground
	/// rays, picks boost or ground height and eases droneDum's world y toward it. Nothing here runs
	/// once isCrashed is set.
	/// </summary>
	public virtual void checkposition()
	{
		// Compared with startlerp below, so the glide can start only while startlerp is true.
		bool pf = true;
		if (!isCrashed)
		{
			dronePos = this.transform.position;
			// The camera follows at a reduced lateral offset: lane 1 at x = 18 puts the target at
			// about 15.65.
			float x = droneDum.localPosition.x / 1.15f;
			Vector3 v = camTarget.localPosition;
			v.x = x;
			camTarget.localPosition = v;
			// SmoothStep with t = 0.5 gives the midpoint, so the camera target closes half of the
			// vertical gap each frame.
			float y = Mathf.SmoothStep(camTarget.localPosition.y, droneDum.localPosition.y, 0.5f);
			Vector3 v1 = camTarget.localPosition;
			v1.y = y;
			camTarget.localPosition = v1;
			// Keeps the camera target level in depth with the Scooter_Mesh child of banko.
			float z = banko.Find("Scooter_Mesh").position.z;
			Vector3 v2 = camTarget.position;
			v2.z = z;
			camTarget.position = v2;
			Physics.Raycast(droneDum.position + Vector3.up * 14, down, out wh, 75, mask.value);
			Physics.Raycast(joint.position + Vector3.up * 7, down, out wh1, 7.841694f, mask.value);
			Physics.Raycast(droneDum.position + Vector3.up * 14, down, out wh2, 14.841694f, mask.value);
			// The long ray can miss at gaps; the else branch tries once more 5 units ahead along
			// the vehicle's forward and keeps the previous ground if that misses too.
			if (wh.collider != null)
			{
				ground = wh.collider.transform.parent.gameObject;
				instaground = wh.collider.gameObject;
			}
			else
			{
				Physics.Raycast(droneDum.position + Vector3.up * 14 + this.transform.forward * 5, down, out wh, 75, mask.value);
				if ((bool)wh.collider)
				{
					ground = wh.collider.transform.parent.gameObject;
					instaground = wh.collider.gameObject;
				}
			}
			// SkyDrive is tested first, so if both power-ups are active the lower height of 47
			// wins.
			if (Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].IsActive) boostHeight = 47;
			else if (Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive) boostHeight = 77;
			else
			{
				boostHeight = 0;
				boostanim = false;
			}
			if (Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].IsActive) FX.SetActive(true);
			else FX.SetActive(false);
			if (Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive)
			{
				rocketBoostLeft.SetActive(true);
				rocketBoostRight.SetActive(true);
			}
			else
			{
				rocketBoostLeft.SetActive(false);
				rocketBoostRight.SetActive(false);
			}
			// Climbs 10% of the remaining height each frame: from y = 7 toward 47 the first frame
			// reaches 11.
			if (boostHeight == 47 || boostHeight == 77)
			{
				float boostY = Mathf.Lerp(droneDum.position.y, boostHeight, 0.1f);
				Vector3 v3 = droneDum.position;
				v3.y = boostY;
				droneDum.position = v3;
			}
			// On the first boosted frame this branch only raises boostanim, so the tunnel check is
			// skipped for that frame.
			if (!boostanim && (boostHeight == 47 || boostHeight == 77))
			{
				boostanim = true;
			}
			else if (instaground.tag == "tunnel" || instaground.tag == "skydriveRamp")
			{
				startlerp = true;
				isGlideOverRampTracked = false;
				if (!isGlideOverTunnelTracked) isGlideOverTunnelTracked = true;
			}
			else
			{
				lerp = false;
				startlerp = false;
				isGlideOverRampTracked = false;
				isGlideOverTunnelTracked = false;
			}
			// Setting prevjumptime to -1 makes the next jump cooldown check pass, because
			// Time.time + 1 is always above 0.75.
			if (wh1.collider != null && !lerp && startlerp == pf)
			{
				lerp = true;
				prevjumptime = -1;
				((Animator)banko.GetComponent(typeof(Animator))).SetBool("OnGround", true);
				((Animator)character.GetComponent(typeof(Animator))).SetBool("OnGround", true);
			}
			if (lerp)
			{
				// The rate comes from road speed: at speed 3 it is 0.5, and at speed 6 or more
				// Lerp clamps it to 1 and snaps to the hover height 2.8416 above the hit.
				float lerpY = Mathf.Lerp(droneDum.position.y, wh.point.y + 2.8416f, roadMan.speed / 6);
				Vector3 v4 = droneDum.position;
				v4.y = lerpY;
				droneDum.position = v4;
			}
			else if (wh2.collider == null && !duckbool && boostHeight == 0)
			{
				float groundY = Mathf.Lerp(droneDum.position.y, wh.point.y + 2.8416f, 0.3f);
				Vector3 v5 = droneDum.position;
				v5.y = groundY;
				droneDum.position = v5;
			}
			else if (wh2.collider == null && duckbool && boostHeight == 0)
			{
				// While ducking, t = 1 snaps the vehicle straight onto the hover height.
				float duckY = Mathf.Lerp(droneDum.position.y, wh.point.y + 2.8416f, 1);
				Vector3 v6 = droneDum.position;
				v6.y = duckY;
				droneDum.position = v6;
			}
		}
	}

	/// <summary>
	/// All per-frame work happens only while the game is running. Input and lateral movement also
	/// wait for the 4-second start delay and need the vehicle to be neither crashed nor paused.
	/// </summary>
	public virtual void Update()
	{
		if (Core.Singleton<GameStateManager>.Instance.IsRunning)
		{
			if ((bool)ground)
			{
				obname = ground.name;
				groundtag = ground.tag;
			}
			// Once a lane change is older than 1 second, prevstrap is brought up to date, so a
			// later side hit is not read as coming from that move.
			if (!(movedtime <= 1))
			{
				prevstrap = (int)strap;
				moved = false;
				movedtime = 0;
			}
			else if (moved) movedtime += Time.deltaTime;
			// Stumble timers run only without HeadStart or SkyDrive; with either active, the else
			// branch clears the stumble state at once.
			if (stumbleCount && !Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive && !Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].IsActive)
			{
				stumbleTime += Time.deltaTime;
				stumbleTimeO += Time.deltaTime;
				if (!(stumbleTime <= 5))
				{
					stumbleCount = false;
					stumbleTime = 0;
					// Road speed becomes the larger of the current level's speed and collideSpeed;
					// with a level speed of 3 and collideSpeed 2.5 it returns to 3.
					roadMan.speed = Core.Singleton<LevelManager>.Instance.Speed[Core.Singleton<LevelManager>.Instance.CurrentLevelIndex] <= collideSpeed ? collideSpeed : Core.Singleton<LevelManager>.Instance.Speed[Core.Singleton<LevelManager>.Instance.CurrentLevelIndex];
					stumble = 0;
					chasingCop.SetBool("stumble", false);
				}
			}
			else if (Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive || Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].IsActive)
			{
				stumbleCount = false;
				stumbleTime = 0;
				stumble = 0;
				chasingCop.SetBool("stumble", false);
			}
			// The ground and height update runs before input, so GetInput's tag and name checks
			// use this frame's ground.
			checkposition();
			delaystart += Time.deltaTime;
			ApplySteering();
			if (!(isCrashed || linenExplo)) linenExplo = true;
			// Collision checks come after movest, so they see the lateral move made this frame.
			if ((!isCrashed && !inGameUI.gamePaused) && !(delaystart <= 4))
			{
				GetInput();
				movest();
				Check_If_Scooter_Is_Flipped();
				if (!exustOn)
				{
					exustOn = true;
					exust.SetActive(true);
				}
			}
		}
	}

	public virtual void setofftutorial()
	{
		training.SetActive(false);
		inGameUI.TutorialPause = false;
	}

	public virtual void setofftutorialEnd()
	{
		training.SetActive(false);
	}

	/// <summary>
	/// Reads only the first touch. Began records the swipe start and steps the tutorial; Moved
	/// turns the first gesture past the threshold into one lane change, jump or duck; a double tap
	/// turns on the shield.
	/// </summary>
	public virtual void GetInput()
	{
		// Picks idle animation 0, 1 or 2 (the upper bound of Random.Range for ints is excluded) at
		// most once every 2 seconds.
		if (!(Time.time - prevtouchtime <= 2))
		{
			idlerandom = UnityEngine.Random.Range(0, 3);
			prevtouchtime = Time.time;
		}
		((Animator)character.GetComponent(typeof(Animator))).SetInteger("idle", idlerandom);
		if (Input.touchCount > 0 && trackInput)
		{
			Touch touch = Input.GetTouch(0);
			// Raised again every frame, so a recognised swipe blocks the double-tap shield only on
			// the frame it sets this to false.
			doubleTap = true;
			TouchPhase phase = Input.GetTouch(0).phase;
			if (phase == TouchPhase.Began)
			{
				startPos = touch.position;
				startTimeS = Time.time;
				couldBeSwipe = true;
				swiped = false;
				if (Tlorr == 5)
				{
					// Tutorial step 5: a tap on these roads resumes time, brings the pause button
					// back and clears any pending front hit; only Straight_Road_Tutorial_2 also
					// clears the coin highlight.
					if (obname == "Straight_Road_Tutorial_2" || obname == "Straight_Road_00" || obname == "Straight_Road_Tutorial_6")
					{
						if (Time.timeScale != 1)
						{
							Time.timeScale = 1;
							inGameUI.TutorialPause = false;
							((GameScreen)GameObject.Find("GameScreen/Panel").GetComponent(typeof(GameScreen))).pauseButtonActive(true);
							((GameScreen)UiMan.gameScreenPanel.GetComponent(typeof(GameScreen))).CloseJumpAndDuckPopUp();
							colf.hit = false;
							if (obname == "Straight_Road_Tutorial_2")
							{
								setofftutorial();
								((Animator)coinCollectionText.GetComponent(typeof(Animator))).SetBool("Highlight", false);
							}
							else
							{
								setofftutorialEnd();
							}
						}
					}
					else if (obname == "Straight_Road_Tutorial_3")
					{
						takeTapFTUE.displayNo = 1;
					}
				}
				if (Tlorr == 4 && obname == "Straight_Road_Tutorial_3")
				{
					takepower.nextText();
				}
				if (Tlorr == 6 && obname == "Straight_Road_Tutorial")
				{
					if (Time.timeScale != 1)
					{
						Time.timeScale = 1;
						((GameScreen)GameObject.Find("GameScreen/Panel").GetComponent(typeof(GameScreen))).pauseButtonActive(true);
						colf.hit = false;
						setofftutorial();
					}
				}
				// Each tap shows the next text until count reaches totalNoText; after that the
				// tutorial flag is saved as 0 and play resumes.
				if (Tlorr == 6 && obname == "Straight_Road_Tutorial_00")
				{
					if (cubeTapForNextTextTuOO.count < cubeTapForNextTextTuOO.totalNoText)
					{
						cubeTapForNextTextTuOO.nextText();
						inGameUI.TutorialPause = false;
					}
					else
					{
						PlayerPrefs.SetInt("tutorial", 0);
						if (Time.timeScale != 1)
						{
							Time.timeScale = 1;
							((GameScreen)GameObject.Find("GameScreen/Panel").GetComponent(typeof(GameScreen))).pauseButtonActive(true);
							colf.hit = false;
							skipIntro.SetActive(false);
							setofftutorial();
						}
					}
				}
				else if (Tlorr == 6 && obname == "Straight_Road_Tutorial_8")
				{
					// Stops one text before the end, so the last tap goes to the else branch,
					// which closes the power-ups pop-up and resumes play.
					if (cubeTapForNextTextTuEight.count < cubeTapForNextTextTuEight.totalNoText - 1)
					{
						cubeTapForNextTextTuEight.nextText();
						inGameUI.TutorialPause = true;
					}
					else
					{
						inGameUI.TutorialPause = false;
						if (Time.timeScale != 1)
						{
							Time.timeScale = 1;
							inGameUI.TutorialPause = false;
							((GameScreen)GameObject.Find("GameScreen/Panel").GetComponent(typeof(GameScreen))).pauseButtonActive(true);
							colf.hit = false;
							cubeTapForNextTextTuEight.deactivatePowerupsPopUp();
							setofftutorial();
						}
					}
				}
			}
			else if (phase == TouchPhase.Moved)
			{
				prevtouchtime = Time.time;
				idlerandom = 0;
				((Animator)character.GetComponent(typeof(Animator))).SetInteger("idle", idlerandom);
				if (!swiped)
				{
					swipeDirectiony = touch.position.y - startPos.y;
					swipeDirectionx = touch.position.x - startPos.x;
					// Example: dx = 40, dy = -20 passes the 15-pixel threshold, and since |dx| >
					// |dy| it is taken as a swipe to the right.
					if (Mathf.Abs(swipeDirectionx) > swipeThreshold || Mathf.Abs(swipeDirectiony) > swipeThreshold)
					{
						doubleTap = false;
						if (Mathf.Abs(swipeDirectionx) > Mathf.Abs(swipeDirectiony))
						{
							// Tutorial right swipe: moves from lane -1 to lane 0 and unpauses the
							// tutorial if time was frozen.
							if (Tlorr == 1 && strap == -1 && !(swipeDirectionx <= swipeThreshold) && (obname == "Straight_Road_Tutorial" || obname == "Straight_Road_Tutorial_2"))
							{
								StartCoroutine(rightTutorial());
								if (Time.timeScale != 1)
								{
									inGameUI.TutorialPause = false;
									Time.timeScale = 1;
									training.SetActive(false);
									((GameScreen)UiMan.gameScreenPanel.GetComponent(typeof(GameScreen))).pauseButtonActive(true);
								}
								Direction.gameObject.SetActive(false);
								strap = 0;
								strapy = 1;
								straptime = 0;
								prevstrap = -1;
								moved = true;
								swiped = true;
							}
							else if (!(swipeDirectionx >= (0 - swipeThreshold)) && (obname == "Straight_Road_Tutorial" || obname == "Straight_Road_Tutorial_5") && Tlorr == 0 && strap == 0)
							{
								StartCoroutine(leftTutorial());
								if (Time.timeScale != 1)
								{
									inGameUI.TutorialPause = false;
									Time.timeScale = 1;
									training.SetActive(false);
									((GameScreen)UiMan.gameScreenPanel.GetComponent(typeof(GameScreen))).pauseButtonActive(true);
									((GameScreen)UiMan.gameScreenPanel.GetComponent(typeof(GameScreen))).CloseJumpAndDuckPopUp();
								}
								Direction.gameObject.SetActive(false);
								strap = -1;
								strapy = -1;
								straptime = 0;
								swiped = true;
								moved = true;
								prevstrap = 0;
							}
							else if (groundtag == "Tutorial" || Tlorr == 2)
							{
							}
							else if (!(swipeDirectionx <= swipeThreshold) && strap == -1)
							{
								StartCoroutine(right());
								strap = 0;
								strapy = 1;
								straptime = 0;
								prevstrap = -1;
								swiped = true;
								moved = true;
							}
							else if (!(swipeDirectionx <= swipeThreshold) && strap == 0)
							{
								StartCoroutine(right());
								strap = 1;
								strapy = 1;
								straptime = 0;
								prevstrap = 0;
								swiped = true;
								moved = true;
							}
							else if (!(swipeDirectionx >= (0 - swipeThreshold)) && strap == 0)
							{
								StartCoroutine(left());
								strap = -1;
								strapy = -1;
								straptime = 0;
								prevstrap = 0;
								swiped = true;
								moved = true;
							}
							else if (!(swipeDirectionx >= (0 - swipeThreshold)) && strap == 1)
							{
								StartCoroutine(left());
								strap = 0;
								strapy = -1;
								straptime = 0;
								prevstrap = 1;
								swiped = true;
								moved = true;
							}
							else if (!(swipeDirectionx >= (0 - swipeThreshold)) && strap == -1)
							{
								if (boostHeight != 47 && boostHeight != 77)
								{
									outerstumble = true;
									StartCoroutine(StumbleFun());
								}
							}
							else if (!(swipeDirectionx <= swipeThreshold) && strap == 1)
							{
								if (boostHeight != 47 && boostHeight != 77)
								{
									outerstumble = true;
									StartCoroutine(StumbleFun());
								}
							}
						}
						else
						{
							// Tutorial jump (step 2) and tutorial duck (step 3) skip the
							// cooldowns; the duck branch also sets Tlorr back to -1 when it
							// resumes time.
							if (!(swipeDirectiony <= swipeThreshold) && obname == "Straight_Road_Tutorial_5" && Tlorr == 2)
							{
								if (Time.timeScale != 1)
								{
									inGameUI.TutorialPause = false;
									Time.timeScale = 1;
									setofftutorial();
									((GameScreen)UiMan.gameScreenPanel.GetComponent(typeof(GameScreen))).pauseButtonActive(true);
								}
								Direction.gameObject.SetActive(false);
								swiped = true;
								prevjumptime = Time.time;
								straptimeY = 0;
								jumpdiffdown = 1;
								prevjumptimeD = 0;
								StartCoroutine(jum());
							}
							else if (!(swipeDirectiony >= (0 - swipeThreshold)) && obname == "Straight_Road_Tutorial_4" && Tlorr == 3)
							{
								if (Time.timeScale != 1)
								{
									inGameUI.TutorialPause = false;
									Time.timeScale = 1;
									training.SetActive(false);
									((GameScreen)UiMan.gameScreenPanel.GetComponent(typeof(GameScreen))).pauseButtonActive(true);
									((GameScreen)UiMan.gameScreenPanel.GetComponent(typeof(GameScreen))).CloseJumpAndDuckPopUp();
									Tlorr = -1;
								}
								Direction.gameObject.SetActive(false);
								jump = true;
								swiped = true;
								prevjumptime = 0;
								prevjumptimeD = Time.time;
								straptimeY = 0;
								jumpdiff = 1;
								StartCoroutine(duck());
							}
							else if (!(swipeDirectiony <= swipeThreshold) && groundtag != "Tutorial")
							{
								// Jump cooldown: with the last jump at 10.0 s, a swipe at 10.7 s
								// gives 0.7, which is refused on normal ground but allowed on
								// ground tagged train, where the limit is 0.6.
								jumpdiff = Time.time - prevjumptime;
								if (instaground.tag != "train")
								{
									if (!(jumpdiff <= 0.75f))
									{
										jump = true;
										swiped = true;
										prevjumptime = Time.time;
										straptimeY = 0;
										jumpdiffdown = 1;
										prevjumptimeD = 0;
										prevstrap = (int)strap;
										StartCoroutine(jum());
									}
								}
								else if (!(jumpdiff <= 0.6f))
								{
									jump = true;
									swiped = true;
									prevjumptime = Time.time;
									straptimeY = 0;
									jumpdiffdown = 1;
									prevjumptimeD = 0;
									prevstrap = (int)strap;
									StartCoroutine(jum());
								}
							}
							else if (!(swipeDirectiony >= (0 - swipeThreshold)) && groundtag != "Tutorial")
							{
								// Duck cooldown: a new duck needs more than 0.3 seconds since the
								// last one.
								jumpdiffdown = Time.time - prevjumptimeD;
								if (!(jumpdiffdown <= 0.3f))
								{
									jump = true;
									swiped = true;
									prevjumptime = 0;
									prevjumptimeD = Time.time;
									straptimeY = 0;
									jumpdiff = 1;
									StartCoroutine(duck());
									prevstrap = (int)strap;
								}
							}
						}
					}
				}
			}
			else if (phase == TouchPhase.Ended)
			{
				float swipeTime = Time.time - startTimeS;
				float swipeDistance = (touch.position - startPos).magnitude;
				// A quick, real swipe clears swiped; a new touch's Began also clears it.
				if (couldBeSwipe && !(swipeTime >= maxSwipeTime) && !(swipeDistance <= 5)) swiped = false;
			}
			if (touch.tapCount == 2 && doubleTap)
			{
				if (groundtag != "Tutorial" && obname != "Straight_Road_Tutorial_3")
				{
					// Outside the tutorial a double tap spends one helmet to start the shield, but
					// only when no shield is active and at least one helmet is left.
					if (!Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].IsActive && Core.Singleton<Wallet>.Instance.HelmetCount > 0)
					{
						isShieldCrashed = false;
						Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].Activate();
						MissionManager.Instance.TrackEnableHelmet(1);
						Core.Singleton<Wallet>.Instance.HelmetCount--;
					}
				}
				else if (Tlorr == 8 && obname == "Straight_Road_Tutorial_3")
				{
					if (Time.timeScale != 1)
					{
						inGameUI.TutorialPause = false;
						Time.timeScale = 1;
						training.SetActive(false);
						daubleTap.SetActive(false);
						((GameScreen)GameObject.Find("GameScreen/Panel").GetComponent(typeof(GameScreen))).pauseButtonActive(true);
						Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].Activate();
						colf.hit = false;
						setofftutorial();
					}
				}
			}
		}
	}

	/// <summary>
	/// Side hits come before front hits, and they count only after the 0.2-second guard. Left hits
	/// set StumbleState 1 and right hits 2, and hits on anything not tagged Stumblepost also run
	/// one more movest step. Without a side hit, a front hit ends the run.
	/// </summary>
	public virtual void Check_If_Scooter_Is_Flipped()
	{
		if (!(stumbleTimeO <= 0.2f) && (colL.hit || colR.hit))
		{
			if (colL.hit)
			{
				if (colL.hittruck.tag == "Stumblepost")
				{
					((Animator)character.GetComponent(typeof(Animator))).SetInteger("StumbleState", 1);
					stumbleTimeO = 0;
					straptime = 0;
					colf.hit = false;
					StartCoroutine(StumbleFun());
				}
				else
				{
					((Animator)character.GetComponent(typeof(Animator))).SetInteger("StumbleState", 1);
					stumbleTimeO = 0;
					straptime = 0;
					colf.hit = false;
					movest();
					StartCoroutine(StumbleFun());
				}
			}
			else if (colR.hit)
			{
				if (colR.hittruck.tag == "Stumblepost")
				{
					((Animator)character.GetComponent(typeof(Animator))).SetInteger("StumbleState", 2);
					stumbleTimeO = 0;
					straptime = 0;
					colf.hit = false;
					StartCoroutine(StumbleFun());
				}
				else
				{
					((Animator)character.GetComponent(typeof(Animator))).SetInteger("StumbleState", 2);
					stumbleTimeO = 0;
					straptime = 0;
					colf.hit = false;
					movest();
					StartCoroutine(StumbleFun());
				}
			}
		}
		else if (colf.hit && !isCrashed)
		{
			// endgame does nothing once fallen is set, but isCrashed is raised here anyway, which
			// stops the input and ground updates in later frames.
			endgame();
			skyBox.collide = true;
			isCrashed = true;
			stumbleTimeO = 0;
			outerstumble = false;
			if (obname == "Straight_Road_Tutorial_9") cubeTapForNextTextTuEight.lastdialog();
		}
	}

	/// <summary>
	/// Raises the stumble count and restarts both timers. If the side hit is on the side the
	/// vehicle is moving away from (for example lane 0 to -1 with a right hit), the new lane is
	/// kept and the run never ends here. Otherwise strap returns to prevstrap, and a second stumble
	/// before Update's 5-second reset crashes the vehicle.
	/// </summary>
	public virtual IEnumerator StumbleFun()
	{
		stumbleStatus = true;
		((FeedbackTextManager)playerFeedback.GetComponent(typeof(FeedbackTextManager))).stumbleFeedbackText();
		sC.Rattle();
		stumbleTime = 0;
		// Incremented before the test below, so stumble > 1 means at least one earlier stumble
		// still inside the window.
		stumble++;
		stumbleTimeO = 0;
		colf.hit = false;
		stumbleCount = true;
		if ((prevstrap == 0 && strap == -1 && colR.hit) || (prevstrap == 0 && strap == 1 && colL.hit) || (prevstrap == -1 && strap == 0 && colL.hit) || (prevstrap == 1 && strap == 0 && colR.hit))
		{
			chasingCop.SetBool("stumble", true);
			collideSpeed = roadMan.speed;
			swiped = true;
		}
		else
		{
			// Edge-lane stumbles from swipes have no side hit, so the lane is left unchanged for
			// them.
			if (colL.hit || colR.hit) strap = prevstrap;
			swiped = true;
			if (stumble > 1)
			{
				skyBox.collide = true;
				isCrashed = true;
				straptime = 0;
				swiped = true;
				movest();
				// isCrashed is already set, so Update stops input during the 0.1-second wait
				// before endgame runs.
				yield return new WaitForSeconds(0.1f);
				endgame();
			}
			else
			{
				chasingCop.SetBool("stumble", true);
				collideSpeed = roadMan.speed;
			}
		}
		// On the crash path this runs after the wait; otherwise it runs in the same frame
		// StumbleFun started.
		StartCoroutine(((FeedbackTextManager)playerFeedback.GetComponent(typeof(FeedbackTextManager))).destroyFeedbackText());
		stumbleStatus = false;
		((Animator)character.GetComponent(typeof(Animator))).SetInteger("StumbleState", 0);
	}

	/// <summary>
	/// Same stumble bookkeeping as StumbleFun, but it never ends the run, shows no feedback text
	/// and leaves stumbleCount unchanged, so Update's 5-second window does not run for it.
	/// </summary>
	public virtual void shieldStumble()
	{
		sC.Rattle();
		stumbleTime = 0;
		stumble++;
		stumbleTimeO = 0;
		colf.hit = false;
		if ((prevstrap == 0 && strap == -1 && colR.hit) || (prevstrap == 0 && strap == 1 && colL.hit) || (prevstrap == -1 && strap == 0 && colL.hit) || (prevstrap == 1 && strap == 0 && colR.hit))
		{
			chasingCop.SetBool("stumble", true);
			collideSpeed = roadMan.speed;
			swiped = true;
		}
		else
		{
			if (colL.hit || colR.hit) strap = prevstrap;
			swiped = true;
			chasingCop.SetBool("stumble", true);
			collideSpeed = roadMan.speed;
		}
	}

	/// <summary>
	/// The fallen flag limits the crash sequence to once per enable; OnEnable clears it. It turns
	/// off all five power-ups, detaches the camera, stops the road and stores the lane and distance
	/// for the save-me screen.
	/// </summary>
	public virtual void endgame()
	{
		if (!fallen)
		{
			fallen = true;
			{
				stumbleCount = false;
				headStartButton.SetActive(false);
				roadMan.curve = false;
				((enemyDrones)chasingCop.GetComponentInParent(typeof(enemyDrones))).TriggerCrash();
				chasingCop.SetBool("saveme", false);
				relative = colf.disnorm;
				Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].Deactivate();
				Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].Deactivate();
				Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].Deactivate();
				Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].Deactivate();
				Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].Deactivate();
				((gameCam)cam.GetComponent(typeof(gameCam))).target = null;
				((gameCam)cam.GetComponent(typeof(gameCam))).move = false;
				roadMan.speed = 0;
				UiMan.savemeStrap = (int)strap;
				UiMan.savemeDist = (int)dist;
				// Counted on every crash that gets past the fallen guard.
				UiMan.emprequired = UiMan.emprequired + 1;
				StartCoroutine(dummyscoo());
			}
		}
	}

	/// <summary>
	/// Replaces the vehicle model with the physics-driven replacement 3 units above it and shows
	/// the crash character of the selected character ID. It sets CrashState to 1 or 2 at random,
	/// then after 1.7 seconds starts UiMan's save-me flow.
	/// </summary>
	public virtual IEnumerator dummyscoo()
	{
		deadReplacement.transform.position = droneModel.transform.position + new Vector3(0, 3, 0);
		deadReplacement.GetComponent<Rigidbody>().isKinematic = false;
		deadReplacement.SetActive(true);
		UiMan.crashCharacters[Core.Singleton<CharacterManager>.Instance.SelectedCharacter.ID].SetActive(true);
		charCrashAnim[Core.Singleton<CharacterManager>.Instance.SelectedCharacter.ID].SetInteger("CrashState", UnityEngine.Random.Range(1, 3));
		// The crash character appears offset by (6, 10, -6) from the vehicle model.
		UiMan.crashCharacters[Core.Singleton<CharacterManager>.Instance.SelectedCharacter.ID].transform.position = droneModel.transform.position + new Vector3(6, 10, -6);
		droneModel.SetActive(false);
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("gameOver", true);
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("start", false);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("gameOver", true);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("start", false);
		yield return new WaitForSeconds(1.7f);
		StartCoroutine(UiMan.saveMe());
	}

	public virtual void shoot()
	{
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("shoot", true);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("shoot", true);
	}

	/// <summary>
	/// Does nothing while HeadStart is active. Otherwise it raises the jump animator flags for 0.1
	/// seconds, clears jump, and keeps jumpx for another 0.1 seconds. JumpState is 1 or 2 at
	/// random.
	/// </summary>
	public virtual IEnumerator jum()
	{
		if (!Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive)
		{
			ducking = false;
			MissionManager.Instance.TrackJump(1);
			Core.Singleton<AchievementManager>.Instance.achievementJump = Core.Singleton<AchievementManager>.Instance.achievementJump + 1;
			jump = true;
			jumpx = true;
			sC.onWhip();
			duckbool = false;
			((Animator)banko.GetComponent(typeof(Animator))).SetBool("jump", true);
			((Animator)banko.GetComponent(typeof(Animator))).SetBool("OnGround", false);
			((Animator)character.GetComponent(typeof(Animator))).SetInteger("JumpState", UnityEngine.Random.Range(1, 3));
			((Animator)character.GetComponent(typeof(Animator))).SetBool("jump", true);
			((Animator)character.GetComponent(typeof(Animator))).SetBool("OnGround", false);
			yield return new WaitForSeconds(0.1f);
			((Animator)character.GetComponent(typeof(Animator))).SetInteger("JumpState", 0);
			((Animator)banko.GetComponent(typeof(Animator))).SetBool("jump", false);
			((Animator)character.GetComponent(typeof(Animator))).SetBool("jump", false);
			jump = false;
			yield return new WaitForSeconds(0.1f);
			jumpx = false;
		}
	}

	/// <summary>
	/// Starts SkyDrive, sets the road speed to 4 and plays the ramp-jump animation with JumpState
	/// 4, then clears the flags and the feedback text after 0.1 seconds.
	/// </summary>
	public virtual IEnumerator Rampjum()
	{
		{
			Core.Singleton<Metrics>.Instance.OneTimeFlyOversTaken = Core.Singleton<Metrics>.Instance.OneTimeFlyOversTaken + 1;
			((FeedbackTextManager)playerFeedback.GetComponent(typeof(FeedbackTextManager))).rampJumpFeedbackText();
			Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].Activate();
			roadMan.speed = 4;
			((Animator)banko.GetComponent(typeof(Animator))).SetBool("rampJump", true);
			((Animator)banko.GetComponent(typeof(Animator))).SetBool("OnGround", false);
			Debug.Log("RampJump");
			((Animator)character.GetComponent(typeof(Animator))).SetBool("jump", true);
			((Animator)character.GetComponent(typeof(Animator))).SetInteger("JumpState", 4);
			((Animator)character.GetComponent(typeof(Animator))).SetBool("OnGround", false);
			yield return new WaitForSeconds(0.1f);
			((Animator)banko.GetComponent(typeof(Animator))).SetBool("rampJump", false);
			StartCoroutine(((FeedbackTextManager)playerFeedback.GetComponent(typeof(FeedbackTextManager))).destroyFeedbackText());
			((Animator)character.GetComponent(typeof(Animator))).SetBool("jump", false);
			((Animator)character.GetComponent(typeof(Animator))).SetInteger("JumpState", 0);
		}
	}

	/// <summary>
	/// Works only without boost. duckbool stays true for 0.1 seconds, which makes checkposition
	/// snap to ground height; ducking stays true for 0.6 seconds in all.
	/// </summary>
	public virtual IEnumerator duck()
	{
		if (boostHeight == 0)
		{
			ducking = true;
			MissionManager.Instance.TrackSlide(1);
			sC.onWhip();
			((Animator)banko.GetComponent(typeof(Animator))).SetBool("duck", true);
			((Animator)banko.GetComponent(typeof(Animator))).SetBool("jump", false);
			((Animator)character.GetComponent(typeof(Animator))).SetBool("duck", true);
			((Animator)character.GetComponent(typeof(Animator))).SetBool("jump", false);
			jump = false;
			duckbool = true;
			yield return new WaitForSeconds(0.1f);
			duckbool = false;
			((Animator)banko.GetComponent(typeof(Animator))).SetBool("duck", false);
			((Animator)character.GetComponent(typeof(Animator))).SetBool("duck", false);
			yield return new WaitForSeconds(0.5f);
			ducking = false;
		}
	}

	/// <summary>
	/// The left flags are pulsed for a single frame (yield null), and the move is counted for
	/// missions.
	/// </summary>
	public virtual IEnumerator left()
	{
		MissionManager.Instance.TrackMoveLeft(1);
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("left", true);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("left", true);
		yield return null;
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("left", false);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("left", false);
		sC.onWhip();
	}

	/// <summary>
	/// Tutorial version: holds the left flags for 0.2 seconds and does not count toward missions.
	/// </summary>
	public virtual IEnumerator leftTutorial()
	{
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("left", true);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("left", true);
		sC.onWhip();
		yield return new WaitForSeconds(0.2f);
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("left", false);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("left", false);
	}

	/// <summary>
	/// Pulses the right flags for a single frame and counts the move for missions.
	/// </summary>
	public virtual IEnumerator right()
	{
		MissionManager.Instance.TrackMoveRight(1);
		sC.onWhip();
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("right", true);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("right", true);
		yield return null;
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("right", false);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("right", false);
	}

	/// <summary>
	/// Tutorial version: holds the right flags for 0.2 seconds and does not count toward missions.
	/// </summary>
	public virtual IEnumerator rightTutorial()
	{
		sC.onWhip();
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("right", true);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("right", true);
		yield return new WaitForSeconds(0.2f);
		((Animator)banko.GetComponent(typeof(Animator))).SetBool("right", false);
		((Animator)character.GetComponent(typeof(Animator))).SetBool("right", false);
	}

	/// <summary>
	/// Runs every running frame, even after a crash, but distance grows only while not fallen. It
	/// uses this component's speed field, not roadMan.speed: speed 10 for 0.5 seconds adds 20.
	/// </summary>
	public virtual void ApplySteering()
	{
		if (!fallen) dist += speed * Time.deltaTime * 4;
		timeElapsed += Time.deltaTime;
		// Score is ten points per whole distance unit plus coins collected: dist 20 with 15 coins
		// gives 215.
		long score = UnityBuiltins.parseInt(dist) * 10 + Core.Singleton<Metrics>.Instance.OneTimeCoinsCollected;
		MissionManager.Instance.TrackScore(score);
		Core.Singleton<AchievementManager>.Instance.achievementScore = score;
	}

	/// <summary>
	/// Advances the current lane change until straptime reaches maxstraptime or the run has fallen.
	/// It is called each running frame after input, and again on some side hits.
	/// </summary>
	public virtual void movest()
	{
		if (!(fallen || straptime >= maxstraptime))
		{
			// Computed here only; no code shown reads smoothstrap.
			smoothstrap = Mathf.Sin(440 * straptime * Mathf.Deg2Rad * 4 / (maxstraptime * 10));
			// At the default maxstraptime of 0.3, a lane change lasts 0.25 seconds of real time
			// because the clock runs 1.2 times faster.
			straptime += Time.deltaTime * 1.2f;
			// Example: frame time 0.05 makes straptime 0.06 and t = 0.2, so going from x = 0
			// toward lane 1 moves 20% of 18, to 3.6; later frames close the rest, and t reaches 1
			// by the last step.
			float x = Mathf.Lerp(droneDum.localPosition.x, strap * 18, straptime / maxstraptime);
			Vector3 v = droneDum.localPosition;
			v.x = x;
			droneDum.localPosition = v;
		}
	}
}
