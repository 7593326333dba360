/*
 * Opens the game's screens in the scene that Scene.Build makes and presses their buttons by
 * calling the handlers directly. It then reads the text, active state and Button state of children
 * by path. Open activates a screen and steps a frame before handing it back. Some tests step a
 * frame after building so the Core launch has run before they change saved values. Console output
 * is captured to check the links opened and the share intent.
 */
using System;
using System.IO;
using System.Linq;
using Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 19, 21, 23, 24 and 26 to 30: the screens, opened in the game's scene and pressed as buttons are.</summary>
public class ScreenTests : Play
{
	static T Open<T>(string name) where T : Component
	{
		// The frame after activation lets the screen's own code run before the test reads or
		// presses it.
		Scene.Get(name).SetActive(true);
		Frames(1);
		return Scene.Get(name).GetComponent<T>();
	}

	static string Shown(string path)
	{
		return Scene.Get(path).GetComponent<Text>().text;
	}

	static bool Active(string path)
	{
		return Scene.Get(path).activeSelf;
	}

	[Fact]
	public void TheMissionScreenSkipsTasksForCoinsAndQueuesTheCompletedPopup()
	{
		Scene.Build();
		MissionScreen screen = Open<MissionScreen>("MissionScreen");

		// Mission 0's next mission shows as 2, and the multiplier of 1 shows as the 2 it becomes
		// after this mission.
		Assert.Equal("Jump 3 times", Shown("MissionScreen/taskDescription0"));
		Assert.Equal("0/3500", Shown("MissionScreen/taskRatio2"));
		Assert.Equal("200", Shown("MissionScreen/taskSkipCost0"));
		Assert.Equal("2", Shown("MissionScreen/nextMissionID"));
		Assert.Equal("2", Shown("MissionScreen/coinMultiplierValue"));
		// Two skips at 200 each leave 3300 - 400 = 2900; the popup waits for the third task.
		screen.SkipTask1();
		screen.SkipTask2();
		Frames(1);
		Assert.Equal("2900", Shown("MissionScreen/coinCount"));
		Assert.Equal("3/3", Shown("MissionScreen/taskRatio0"));
		Assert.True(Active("MissionScreen/taskDoneButton0"));
		Assert.False(Active("MissionScreen/missionComletedPopUp"));

		// The third skip completes mission 0, shown as 1, loads the next mission and raises the
		// shown multiplier to 3. The mystery box view opens only after the popup is clicked.
		screen.SkipTask3();
		Frames(1);
		Assert.True(Active("MissionScreen/missionComletedPopUp"));
		Assert.Equal("1", Shown("MissionScreen/completedLevel"));
		Assert.Equal("Slide 3 times", Shown("MissionScreen/taskDescription0"));
		Assert.Equal("3", Shown("MissionScreen/coinMultiplierValue"));
		Assert.False(GameObject.Find("MysteryBoxUI"));
		screen.OnMissionCompletedPopUpClicked();
		Frames(1);
		Assert.True(GameObject.Find("MysteryBoxUI"));

		MissionStatus status = Open<MissionStatus>("MissionStatus");
		Assert.Equal("2", Shown("MissionStatus/currentMissionID"));
		Assert.Equal("0/50", Shown("MissionStatus/taskRatio2"));
	}

	[Fact]
	public void SkippingWithTooFewCoinsOpensTheDialogAndChangesNothing()
	{
		Scene.Build();
		Frames(1);
		// 150 is below the 200 skip cost, so the dialog opens and nothing is spent or counted.
		Wallet.Instance.CoinCount = 150;
		MissionScreen screen = Open<MissionScreen>("MissionScreen");

		screen.SkipTask1();
		Frames(1);

		Assert.True(Active("MissionScreen/notEnoughResourcesDialog"));
		Assert.Equal("150", Shown("MissionScreen/coinCount"));
		Assert.Equal("0/3", Shown("MissionScreen/taskRatio0"));
	}

	[Fact]
	public void TheCharacterScreenWrapsSelectsBuysAndShowsWhatIsMissing()
	{
		Scene.Build();
		CharacterScreen screen = Open<CharacterScreen>("CharacterScreen");
		Assert.Equal("Lucky", Shown("CharacterScreen/characterName"));

		// A swipe 100 to the right from the first character wraps to the last, which costs 100000.
		// With too few coins, selecting it opens the dialog and keeps character 0.
		Gesture(new Touch { position = new Vector2(300, 640), phase = TouchPhase.Began },
			new Touch { position = new Vector2(400, 640), phase = TouchPhase.Ended });
		Assert.Equal("Bat-Man", Shown("CharacterScreen/characterName"));
		Assert.Equal("100000", Shown("CharacterScreen/characterCost"));
		Assert.Equal("25 +", Shown("CharacterScreen/bonusHeartCount"));
		screen.OnCharacterSelected();
		Assert.True(Active("CharacterScreen/notEnoughResources"));
		Assert.Equal(0, CharacterManager.Instance.SelectedCharacter.ID);

		screen.OnCharacterFocus(2);
		Wallet.Instance.CoinCount += 5000;
		// 3300 + 5000 = 8300, less the 7500 paid for character 2, leaves 800, and helmets go from
		// 5 to 8.
		screen.OnCharacterSelected();
		Assert.Equal(2, CharacterManager.Instance.SelectedCharacter.ID);
		Assert.Equal(800, Wallet.Instance.CoinCount);
		Assert.Equal(8, Wallet.Instance.HelmetCount);
		Assert.True(Active("CharacterScreen/characterSelectionCircle2"));
		// A swipe within the unlock's 0.2 s: the unlocked model still returns to its resting state.
		Gesture(new Touch { position = new Vector2(300, 640), phase = TouchPhase.Began },
			new Touch { position = new Vector2(400, 640), phase = TouchPhase.Ended });
		// 15 frames is 0.25 s, past the 0.2 s.
		Frames(15);
		Assert.Equal(0, Scene.Get("CharacterScreen/characterModels2/Character/Animator").GetComponent<Animator>().GetInteger("State"));
	}

	[Fact]
	public void TheUpgradeScreenShowsNextLevelsUpgradesForCoinsAndSaysFullAtTheTop()
	{
		PlayerPrefs.SetInt("PowerUp.UpgradeLevel.Booster", 5);
		Scene.Build();
		UpgradeScreen screen = Open<UpgradeScreen>("UpgradeScreen");

		// Magnet at level 0 shows its next level: 8 s for 1000 coins. After buying it, 2300 coins
		// remain and the next level costs 5000. Booster, stored at level 5, shows FULL with its
		// button off.
		Assert.Equal("Increase to 8 seconds", Shown("UpgradeScreen/magnetUpDuration"));
		Assert.Equal("1000", Shown("UpgradeScreen/magnetUpCost"));
		Assert.Equal("FULL", Shown("UpgradeScreen/skyBoostUpCost"));
		Assert.False(Scene.Get("UpgradeScreen/skyBoostUpButton").GetComponent<Button>().interactable);
		screen.onUpgradeMagnetButtonClicked();
		Frames(1);
		Assert.Equal(1, PowerUpManager.Instance[PowerUpManager.Instance.Magnet].CurrentUpgradeLevel);
		Assert.Equal("2300", Shown("UpgradeScreen/coinCount"));
		Assert.Equal("5000", Shown("UpgradeScreen/magnetUpCost"));
		Assert.True(Active("UpgradeScreen/magnetLvl0"));

		// 2300 - 1300 = 1000 pays exactly for the shield's first level. The second click has 0
		// coins, so it opens NotEnoughCoins and keeps level 1.
		Wallet.Instance.CoinCount -= 1300;
		screen.onUpgradeHelmetButtonClicked();
		Assert.Equal(1, PowerUpManager.Instance[PowerUpManager.Instance.Shield].CurrentUpgradeLevel);
		Assert.Equal(0, Wallet.Instance.CoinCount);
		screen.onUpgradeHelmetButtonClicked();
		Assert.True(Active("UpgradeScreen/NotEnoughCoins"));
		Assert.Equal(1, PowerUpManager.Instance[PowerUpManager.Instance.Shield].CurrentUpgradeLevel);
	}

	[Fact]
	public void TheDailyBonusCountsDownThenCollectsTheDaysRewardAndMovesOn()
	{
		Scene.Build();
		DailyBonusManager daily = Open<DailyBonusManager>("DailyBonus");
		// A fresh start counts a full day down with the collect button off. A start time stored
		// with DateTime.ToBinary 25 hours back makes day 0 collectable. Its 3 hearts make 13, and
		// the bonus moves on to day 1, whose timer starts again.
		Assert.Equal("23:59:59", Shown("DailyBonus/dailyBonusTimer0"));
		Assert.False(Scene.Get("DailyBonus/dailyBonusRewardCollect0").GetComponent<Button>().interactable);
		Scene.Get("DailyBonus").SetActive(false);
		PlayerPrefs.SetString("DailyBonusManager.dailyBonusStartTime", DateTime.UtcNow.AddHours(-25).ToBinary().ToString());

		Open<DailyBonusManager>("DailyBonus");
		Assert.Equal("COLLECT", Shown("DailyBonus/dailyBonusTimer0"));
		daily.giveDailyBonusRewards(0);
		Frames(1);

		Assert.Equal(13, Wallet.Instance.HeartCount);
		Assert.Equal(1, PlayerPrefs.GetInt("DailyBonusManager.DayIndex"));
		Assert.True(Active("DailyBonus/dailyBonusRewardCollect1"));
		Assert.True(Active("DailyBonus/collectedInfo0"));
		Assert.StartsWith("23:59:", Shown("DailyBonus/dailyBonusTimer1"));

		Scene.Get("DailyBonus").SetActive(false);
		// A collection time 49 hours back sets the bonus back to day 0.
		PlayerPrefs.SetString("DailyBonusManager.collectionStartTime", DateTime.UtcNow.AddHours(-49).ToBinary().ToString());
		Open<DailyBonusManager>("DailyBonus");
		Assert.Equal(0, daily.dayIndex);
		Assert.True(Active("DailyBonus/dailyBonusRewardCollect0"));
	}

	[Fact]
	public void SettingsToggleStoredValuesTellTheSoundControllerAndLogOut()
	{
		Scene.Build();
		Frames(1);
		// The high score is set to 900 so that resetHighScore has something to clear to 0.
		Metrics.Instance.HighScore = 900;
		Facebook.Unity.FB.LogInForTests();
		SettingsScreen settings = Open<SettingsScreen>("SettingsScreen");
		Assert.Equal("1.6 (441)", settings.gameVersion.text);
		Assert.True(Active("SettingsScreen/soundOff"));

		StringWriter printed = new StringWriter();
		TextWriter console = Console.Out;
		// Each of the four link calls prints one OpenURL line, and the privacy link names
		// privacypolicy.html.
		Console.SetOut(printed);
		settings.showLegal();
		settings.showPrivacy();
		settings.visitWiki();
		settings.visitForum();
		Console.SetOut(console);
		Assert.Equal(4, printed.ToString().Split('\n').Count(l => l.StartsWith("OpenURL: http://www.studio.example/")));
		Assert.Contains("privacypolicy.html", printed.ToString());

		// Sound starts off. One toggle turns it on, stored as 1, so the whip plays once. Music
		// toggled once plays and toggled again stops. Logging out shows the popup and hides the
		// logout button.
		settings.toggleSound();
		settings.toggleMusic();
		settings.toggleTutorial();
		Scene.Get("Rider").GetComponent<droneScript>().sC.onWhip();
		settings.logoutFacebook();
		settings.resetHighScore();

		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
		Assert.True(Active("SettingsScreen/soundOn"));
		Assert.False(Active("SettingsScreen/soundOff"));
		Assert.True(Scene.Get("UIManager/music").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, Scene.Get("UIManager/whipSound").GetComponent<AudioSource>().playCount);
		Assert.False(Facebook.Unity.FB.IsLoggedIn);
		Assert.True(Active("UIManager/fbLogoutPopup"));
		Assert.False(Active("SettingsScreen/fbLogoutButton"));
		Assert.Equal(0UL, Metrics.Instance.HighScore);
		settings.toggleMusic();
		Assert.False(Scene.Get("UIManager/music").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TheScoreboardShowsTheHighScoreOnceAndTheLeaderboardSortsYouIn()
	{
		Scene.Build();
		Frames(1);
		// The 2500 high score is shown once on the scoreboard, and scoreBoardScreen is stored as
		// 1. On the leaderboard, You sits third by that score.
		Metrics.Instance.HighScore = 2500;
		Open<ScoreboardResize>("ScoreboardResize");
		Frames(10);
		Assert.Equal("2500", Scene.Get("ScoreboardResize/scoreTutorialPanel1").GetComponent<Text>().text);
		Assert.True(Active("ScoreboardResize/tutorialPanel1"));
		Assert.Equal(1, PlayerPrefs.GetInt("scoreBoardScreen"));

		Open<FakeLeaderboard>("Leaderboard");
		Assert.Equal(new[] { "Lucky", "Tina", "You", "Raj" }, Enumerable.Range(0, 4).Select(i => Shown("Leaderboard/players" + i + "/Name")));
		Assert.Equal("2500", Shown("Leaderboard/players2/Score"));
		RectTransform board = Scene.Get("Leaderboard").GetComponent<RectTransform>();
		Assert.Equal(-38.505f, board.anchoredPosition.y, 3);
		// Scrolling the image to y = 120 moves the board to -120.
		Scene.Get("Leaderboard/ScrollImage").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 120);
		Frames(1);
		Assert.Equal(-120f, board.anchoredPosition.y, 3);
	}

	[Fact]
	public void AlertsCloseAndAModalDialogStaysOpen()
	{
		Scene.Build();
		Open<AlertScreen>("AlertScreen").OnCloseClicked();
		Assert.False(Active("AlertScreen"));

		GenericAlertScreen alert = Open<GenericAlertScreen>("GenericAlertScreen");
		alert.setHeader("Update");
		alert.setDescription("A new version is out");
		// A modal dialog keeps its box and hides its close button, so OK leaves it open. Once it
		// is not modal, OK closes the screen.
		alert.setModal(true);
		alert.showDialog();
		Frames(1);
		alert.onOkClicked();
		Frames(1);
		Assert.True(Active("GenericAlertScreen/modalDialogBox"));
		Assert.False(Active("GenericAlertScreen/closeButton"));
		Assert.Equal("Update", Shown("GenericAlertScreen/headerTextBox"));
		alert.setModal(false);
		Frames(1);
		alert.onOkClicked();
		Assert.False(Active("GenericAlertScreen"));
	}

	[Fact]
	public void ShareWritesAPngAndStartsAShareIntentWithIt()
	{
		Scene.Build();
		StringWriter printed = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(printed);
		try
		{
			// The finally block puts the console back even if sharing throws.
			Scene.Get("ShareScreenshot").GetComponent<ShareScreenshot>().shareScreenShot();
		}
		finally
		{
			Console.SetOut(console);
		}

		string file = Path.Combine(Application.persistentDataPath, "Screenshot.png");
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
		// The printed share intent must carry the screenshot's path.
		Assert.Contains("action=android.intent.action.SEND, type=image/*, extra android.intent.extra.STREAM=", printed.ToString());
		Assert.Contains(file, printed.ToString());
	}

	[Fact]
	public void TheSkewedQuadMovesEachCornerByItsOwnOffsets()
	{
		Scene.Build();
		Frames(1);
		SkewUI skew = Scene.Get("SkewUI").GetComponent<SkewUI>();
		skew.leftButtomV = -1;
		skew.rightButtomV = -2;
		skew.rightTopV = 3;
		skew.leftTopV = 4;

		Vector3[] corners = skew.Rebuild().Select(v => v.position).ToArray();

		// Corners run left-bottom, right-bottom, right-top, left-top. Each y is the quad's ±30
		// plus that corner's own offset: -30 - 1 = -31, -30 - 2 = -32, 30 + 3 = 33, 30 + 4 = 34.
		Assert.Equal(new[] { new Vector3(-100, -31, 0), new Vector3(80, -32, 0), new Vector3(100, 33, 0), new Vector3(-80, 34, 0) }, corners);
		skew.texture = new Texture2D(1, 1);
		// After a 1x1 texture is set, mainTexture still reads back as all white.
		Assert.Equal(Color.white, ((Texture2D)skew.mainTexture).GetPixels(0, 0, 4, 4).Distinct().Single());
	}
}
