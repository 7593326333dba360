/*
 * Keeps the fixed roster of playable characters and the selected one, storing both unlock flags
 * and selection in PlayerPrefs. Awake builds the list so that each id equals its list position,
 * which lets the indexer and the stored selection id address the same entry. On the first run it
 * unlocks and selects the first entry, moves old-style keys to the current ones and marks the
 * install. It then reloads the selection and forwards every character's unlock event through this
 * manager. The selection setter rejects locked characters and saves only while no run is active,
 * and quitting saves it again.
 */
using UnityEngine;
using Core;
using System.Collections.Generic;
using Parse;

public class CharacterManager : Singleton<CharacterManager> {

	public class PlayerPrefsStrings {
		public const string SELECTED_CHARACTER = "CharacterManager.SelectedCharacter";
		/// <summary>
		/// Prefix only: the character id is appended to form one key per character, so id 2 gets
		/// the key ending in ".2".
		/// </summary>
		public const string IS_CHARACTER_UNLOCKED = "CharacterManager.IsCharacterUnlocked.";
	}

	public class LockedCharacterException : System.Exception{}



	/* character select event deligator */
	public delegate void CharacterEvent ( Character character );
	public event CharacterEvent OnCharacterUnlock;


	private Character selectedCharacter;

	private List<Character> characters = new List<Character>();
	public List<Character> Characters{
		get{ return characters;}
	}
	public Character this[int id]{
		get{ return characters[id]; }
	}
	
	//-- Singleton Methods --//
	void Awake () {
		
		// Ids come from this counter in insertion order, so each id equals the entry's list index.
		int i =0;
		characters.Clear();
		characters.Add(new Character(i++, "Lucky", new Cost(	0 , 0	), 	new Perks( 0, 0, 0		)));
		characters.Add(new Character(i++, "Tina",new Cost( 2000, 0	), 	new Perks( 0, 0, 0		)));
		characters.Add(new Character(i++, "Rahul", new Cost( 7500, 0) , new Perks( 0, 0, 3 )));
		characters.Add(new Character(i++, "Neha", new Cost( 25000, 0) , new Perks( 0, 5, 5 )));
		characters.Add(new Character(i++, "Bat-Man", new Cost( 100000, 0) , new Perks( 0, 25, 25 )));
		
		// If the game is played for the first time.
		if(PlayerPrefs.GetInt("CharacterManager.Installed") == 0) {
			// Unlock the default first character
			Characters[0].Unlock();
			// Update the selected character, for this time to the first default.
			SelectedCharacter = Characters[0];
			
			// Runs after the default was saved as selected, so an old stored selection, if one
			// exists, overwrites it.
			UpgradePreviousSettings();
			
			PlayerPrefs.SetInt("CharacterManager.Installed", 1);
		}
		
		// Runs on every launch. A missing key reads as 0 and picks the first entry, and a stored
		// id outside 0 to 4 makes the list indexer throw.
		selectedCharacter = this[PlayerPrefs.GetInt(PlayerPrefsStrings.SELECTED_CHARACTER)];	
		foreach(Character character in characters) {
			// Subscribed after any migration rebuild, so the handlers land on the Character
			// objects that stay in the list.
			character.OnCharacterUnlock += HandleOnCharacterUnlock;
		}	
	}
	
	void HandleOnCharacterUnlock (Character character)
	{
		if(OnCharacterUnlock != null) {
			OnCharacterUnlock ( character );
		}
	}
	
	public int UnlockedCharactersCount() {
		
		int count = 0;
		foreach (Character character in characters) {
			if(character.IsUnlocked) {
				count++;
			}
		}
		
		return count;
	}
	
	private void UpgradePreviousSettings() {
		if(PlayerPrefs.HasKey(key:"Character")) {
			// Copies the old selection key to the new one, then deletes it so the move happens
			// only once.
			PlayerPrefs.SetInt(key:PlayerPrefsStrings.SELECTED_CHARACTER, value:PlayerPrefs.GetInt("Character"));
			PlayerPrefs.DeleteKey("Character");
		}
		for (int i=0; i < 5 ; i++)
		{		
			// Old keys count from 1 and new ones from 0, so "Character3" maps to the new key
			// ending in ".2".
			string oldChar = "Character"+(i+1).ToString();
			string newChar = PlayerPrefsStrings.IS_CHARACTER_UNLOCKED + i.ToString();
			if(PlayerPrefs.HasKey(oldChar)) {
				PlayerPrefs.SetInt(newChar, PlayerPrefs.GetInt(oldChar));
				PlayerPrefs.DeleteKey(oldChar);
				// Built again so that it reads the migrated unlock flag.
				characters[i] = new Character(i, characters[i].Name, characters[i].Price, characters[i].Bonus);
			}
		}
		
	}
	/* Characterr's selected is static, so we need tot save it only 
	* when it starts and app quits
	*/
	public Character SelectedCharacter {
		get {
			return selectedCharacter;	
		
		}
		set {
			if(value.IsUnlocked) {

				// During a run the choice lives only in memory until OnApplicationQuit writes it.
				if (!GameStateManager.Instance.IsRunning) {
					PlayerPrefs.SetInt(key:PlayerPrefsStrings.SELECTED_CHARACTER,  value:value.ID);
					PlayerPrefs.Save();
				}
				selectedCharacter = value;
			}
			else {
				throw new LockedCharacterException(); 
			}
		}
	}
   
	
	void OnApplicationQuit() {
		// Also saves a selection made during a run, which the setter left unsaved.
		PlayerPrefs.SetInt(key:PlayerPrefsStrings.SELECTED_CHARACTER,  value:selectedCharacter.ID);
		PlayerPrefs.Save();
	}

}
