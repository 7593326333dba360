/*
 * Drives the character-selection screen. Swipes step a focus index through the character list, and
 * each focus change refreshes the name, model, vehicle and buy-or-select controls, then starts a
 * one-second slide of the panel to that index's stored x offset. Selecting tries to make the
 * focused character the CharacterManager's selection; when that throws, it tries to unlock it and
 * then select it. Tutorial progress stored under ProfileScreenState moves from 2 to 3 on focus and
 * from 3 to 4 on select.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class CharacterScreen : MonoBehaviour
{
	public Text characterName;
	public GameObject characterNameObj;
	public GameObject characterNamePosition;

	public GameObject characterPanel;
	public GameObject[] characterModels;
	public GameObject[] vehicleModels;
	public GameObject[] characterSelectionCircle;

	public GameObject characterSelectOrCostButton;
	public GameObject characterCostObject;
	public GameObject characterSelectObject;
	public Text characterCost;

	public GameObject inGameCurrencyCoin;
	public GameObject inGameCurrencyHeart;

	public GameObject notEnoughResources;

	public GameObject bonus;
	public Text bonusHeartCount;
	public Text bonusHelmetCount;

	/// <summary>
	/// Used as an index into Characters, characterModels and charactersPostions alike; OnEnable
	/// seeds it from the selected character's ID, so IDs are treated as list positions.
	/// </summary>
	private int focusedCharacterIndex;

	/// <summary>
	/// Target anchored x of characterPanel for each character index, read by FixedLerp.
	/// </summary>
	private float[] charactersPostions;

	bool fixedstabilize;
	float fixedstabilizetime;
	
	Vector2 startscroll;
	Vector2 scrollend;
	Vector2 diff;

	public GameObject characterUnlockFX;

	void Awake()
	{
		int i = 0;

		// Sized by the character count, but only the first five slots are written, 150 apart; the
		// list must hold at least five characters.
		charactersPostions = new float[Core.Singleton<CharacterManager>.Instance.Characters.Count];

		charactersPostions[i++] = 150f;
		charactersPostions[i++] = 0f;
		charactersPostions[i++] = -150f;
		charactersPostions[i++] = -300f;
		charactersPostions[i++] = -450f;
	}

	void OnEnable()
	{
		foreach(GameObject x in characterSelectionCircle)
		{
			x.SetActive (false);
		}
		characterNameObj.transform.position = characterNamePosition.transform.position;

		// Focuses the current selection, then re-selects it so its circle shows; this also sends a
		// SelectChar analytics event on every enable.
		BringTheCharacterToFocus(Core.Singleton<CharacterManager>.Instance.SelectedCharacter.ID);

		SelectCharacter();
	}
	void Start(){
		
		characterNameObj.transform.position = characterNamePosition.transform.position;
	}

	/// <summary>
	/// SmoothDamp's velocity, carried from frame to frame and from one focus change to the next.
	/// </summary>
	float strapvelo = 0.01f;
	void Update()
	{
		if (fixedstabilize) {
			// Runs every frame until FixedLerp clears the flag after one second.
			FixedLerp(charactersPostions[focusedCharacterIndex]);
		}
		// Swipes are ignored during the UI tutorial, so focus then changes only through the public
		// handlers.
		if (!Core.Singleton<GameStateManager>.Instance.InUiTutorial) {
			foreach (Touch touch in Input.touches) {
				switch (touch.phase) {
				case TouchPhase.Began:
					startscroll = touch.position;
					diff.x = 0;
					break;
				case TouchPhase.Ended:
					scrollend = touch.position;
					// Start minus end: a leftward swipe gives a positive x and moves to the next
					// index, a rightward one to the previous; moves under 15 pixels are not
					// swipes, and dividing by the magnitude turns the step into +1 or -1.
					Vector2 delta = startscroll - scrollend;
					if (Mathf.Abs (delta.x) >= 15) {
						delta.x = delta.x / Mathf.Abs (delta.x);
						// Only swipes that begin above the bottom fifth of the screen count.
						if (startscroll.y > Screen.height / 5 && startscroll.y < Screen.height) {
							// Wraps both ways. With five characters, 4 + 1 gives 5 % 5 = 0, and 0
							// - 1 gives -1 % 5 = -1, because C# keeps the sign, so the next line
							// maps it to 4.
							var i = (focusedCharacterIndex + (int)delta.x) % Core.Singleton<CharacterManager>.Instance.Characters.Count;
							if (i <= -1) {
								i = Core.Singleton<CharacterManager>.Instance.Characters.Count - 1;
							}
							GetComponent<AudioSource>().Play();
							GameAnalytics.NewDesignEvent("Events:UI Flows:Characters:Events:UI_Characters_Swipe_Char_From_"+focusedCharacterIndex.ToString()+"_To_"+i.ToString(), 1f);
							OnCharacterFocus (i);
						}
					}
					break;
				case TouchPhase.Canceled: 
					break;
				}
			}
		}
		// Set every frame so the name label follows its anchor object.
		characterNameObj.transform.position = characterNamePosition.transform.position;
	}

	/// <summary>
	/// Accumulates time since the last focus change and eases only the panel's x toward the target,
	/// with a 0.1 s smooth time, until one second has passed.
	/// </summary>
	void FixedLerp(float postion){
		fixedstabilizetime += Time.deltaTime;

		if (fixedstabilizetime > 1) {
			fixedstabilize = false;
		} else {

			float position = Mathf.SmoothDamp (characterPanel.GetComponent <RectTransform> ().anchoredPosition.x, postion, ref strapvelo, .1f);
			Vector2 newTransform = new Vector2 (position, characterPanel.GetComponent <RectTransform> ().anchoredPosition.y);

			characterPanel.GetComponent <RectTransform> ().anchoredPosition = newTransform;
		}
	}

	/// <summary>
	/// Hides every optional control first, then re-enables only what the focused character needs,
	/// so nothing from the previous focus stays visible. Models are indexed by the focus index, and
	/// vehicles by the selected vehicle's ID.
	/// </summary>
	private void BringTheCharacterToFocus(int index)
	{
		focusedCharacterIndex = index;

		characterSelectOrCostButton.SetActive (false);
		characterCostObject.SetActive (false);
		characterSelectObject.SetActive (false);

		inGameCurrencyCoin.SetActive (false);
		inGameCurrencyHeart.SetActive (false);

		bonus.SetActive(false);
		bonusHeartCount.gameObject.SetActive (false);
		bonusHelmetCount.gameObject.SetActive (false);

		characterName.text = Core.Singleton<CharacterManager>.Instance.Characters [focusedCharacterIndex].Name;

		foreach(GameObject x in characterModels)
		{
			x.SetActive(false);
		}
		characterModels [focusedCharacterIndex].SetActive (true);

		foreach(GameObject x in vehicleModels)
		{
			x.SetActive(false);
		}
		vehicleModels[Core.Singleton<VehicleManager>.Instance.SelectedVehicle.ID].SetActive (true);

		if(Core.Singleton<CharacterManager>.Instance.Characters[focusedCharacterIndex].IsUnlocked)
		{
			// An unlocked character that is already selected shows no button at all.
			if(Core.Singleton<CharacterManager>.Instance.SelectedCharacter.ID != focusedCharacterIndex)
			{
				characterSelectOrCostButton.SetActive (true);
				characterSelectObject.SetActive (true);
			}
		}
		else
		{
			characterSelectOrCostButton.SetActive (true);
			characterCostObject.SetActive (true);
			if(Core.Singleton<CharacterManager>.Instance.Characters [focusedCharacterIndex].Bonus.Hearts>0)
			{
				bonus.SetActive(true);
				bonusHeartCount.gameObject.SetActive(true);
				bonusHeartCount.text = Core.Singleton<CharacterManager>.Instance.Characters[focusedCharacterIndex].Bonus.Hearts.ToString() + " +";
			}
			if(Core.Singleton<CharacterManager>.Instance.Characters[focusedCharacterIndex].Bonus.Helmets>0)
			{
				bonus.SetActive(true);
				bonusHelmetCount.gameObject.SetActive(true);
				bonusHelmetCount.text = "+ " + Core.Singleton<CharacterManager>.Instance.Characters[focusedCharacterIndex].Bonus.Helmets.ToString();
			}

			// Coins win when set: a price with both shows only coins. For example, Coins 0 and
			// Hearts 20 shows "20" with the heart icon.
			if(Core.Singleton<CharacterManager>.Instance.Characters[focusedCharacterIndex].Price.Coins>0)
			{
				characterCost.text = Core.Singleton<CharacterManager>.Instance.Characters[focusedCharacterIndex].Price.Coins.ToString();
				inGameCurrencyCoin.SetActive(true);
			}
			else
			{
				characterCost.text = Core.Singleton<CharacterManager>.Instance.Characters[focusedCharacterIndex].Price.Hearts.ToString();
				inGameCurrencyHeart.SetActive(true);
			}
		}
		// Restarts the one-second slide toward the new index.
		fixedstabilizetime = 0;
		fixedstabilize = true;
	}

	public void OnCharacterFocus(int index)
	{
		// Tutorial step 2 advances to 3 on the first focus change, and two named character buttons
		// are made non-interactable.
		if(Core.Singleton<GameStateManager>.Instance.InUiTutorial && PlayerPrefs.GetInt("ProfileScreenState") == 2)
		{
			transform.parent.parent.GetComponent<Animator>().SetInteger("Tutorial",2);
			PlayerPrefs.SetInt ("ProfileScreenState", 3);
			characterPanel.transform.Find ("Sardar").GetComponent<Button> ().interactable = false;
			characterPanel.transform.Find ("TeenBoy").GetComponent<Button> ().interactable = false;
		}
		BringTheCharacterToFocus (index);
	}

	private void SelectCharacter()
	{
		// OnCharacterSelected treats any exception from this assignment as meaning the character
		// must be bought first; nothing below runs in that case.
		Core.Singleton<CharacterManager>.Instance.SelectedCharacter = Core.Singleton<CharacterManager>.Instance.Characters[focusedCharacterIndex];
		GameAnalytics.NewDesignEvent("Events:UI Flows:Characters:Events:UI_Characters_SelectChar_"+focusedCharacterIndex.ToString(), 1f);
		characterSelectOrCostButton.SetActive (false);
		foreach(GameObject x in characterSelectionCircle)
		{
			x.SetActive (false);
		}
		// The circle is picked by the selected character's ID, again used as an index.
		characterSelectionCircle [Core.Singleton<CharacterManager>.Instance.SelectedCharacter.ID].SetActive (true);
	}

	public void OnCharacterSelected()
	{
		if(Core.Singleton<GameStateManager>.Instance.InUiTutorial && PlayerPrefs.GetInt("ProfileScreenState") == 3)
		{
			transform.parent.parent.GetComponent<Animator>().SetInteger("Tutorial",3);
			PlayerPrefs.SetInt ("ProfileScreenState", 4);
		}
		// Exceptions drive the flow. A failed select falls through to buying, and a failed Unlock
		// or re-select ends in the not-enough-resources panel. The Confirm event is sent only when
		// Unlock returns without throwing.
		try
		{
			SelectCharacter ();
		}
		catch(System.Exception)
		{
			try
			{
				GameAnalytics.NewDesignEvent("Events:UI Flows:Characters:Events:UI_Characters_BuyChar_"+focusedCharacterIndex.ToString(), 1f);
				Core.Singleton<CharacterManager>.Instance.Characters [focusedCharacterIndex].Unlock ();
				GameAnalytics.NewDesignEvent("Events:UI Flows:Characters:Events:UI_Characters_BuyChar_"+focusedCharacterIndex.ToString() + "_Confirm", 1f);
				SelectCharacter ();
				StartCoroutine(SetUnlockAnimation());
			}
			catch(System.Exception)
			{
				GameAnalytics.NewDesignEvent("Events:UI Flows:Characters:Events:UI_Characters_BuyChar_"+focusedCharacterIndex.ToString() + "NER", 1f);
				notEnoughResources.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Pulses the unlocked model's Animator State to 1 for 0.2 seconds, then back to 0; the unlock
	/// effect is shown if assigned and is not hidden here.
	/// </summary>
	private IEnumerator SetUnlockAnimation()
	{
		// The model unlocked now, even if another character is focused before the reset.
		int unlockedIndex = focusedCharacterIndex;
		(characterModels [unlockedIndex].transform.FindChild ("Character/Animator").GetComponent<Animator> ()).SetInteger ("State",1);
		if(characterUnlockFX){
			characterUnlockFX.SetActive(true);
		}
		yield return new WaitForSeconds(0.2f);
		(characterModels [unlockedIndex].transform.FindChild ("Character/Animator").GetComponent<Animator> ()).SetInteger ("State",0);
	}
}
