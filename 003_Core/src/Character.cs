/*
 * Holds one buyable character: its id, name, price and perks are fixed when it is built, and only
 * the unlock flag ever changes. Unlock checks the wallet, charges it, sets the flag through the
 * saving setter, grants the perks and then raises OnCharacterUnlock, in that order.
 */
using UnityEngine;
using Core;

/// <summary>
/// A character's unlock state is read from PlayerPrefs when it is built and written back on every
/// change.
/// </summary>
public class Character {

	/// <summary>
	/// Thrown by Unlock when either coins or hearts fall short; in that case nothing is taken from
	/// the wallet.
	/// </summary>
	public class NotEnoughResources : System.Exception{}

	/* Character unlock event deligator */
	public delegate void CharacterEvent ( Character character );
	public event CharacterEvent OnCharacterUnlock;

	private int id;
	private string name;

	private Cost price;
	private Perks bonus;

	private bool isUnlocked;

	public Character(int id, string name, Cost cost, Perks bonus){

		this.id = id;
		this.name = name;
		this.price = cost;
		this.bonus = bonus;

		// Any stored value other than 1 reads as locked, including a missing key, which GetInt
		// returns as 0.
		this.isUnlocked = PlayerPrefs.GetInt(CharacterManager.PlayerPrefsStrings.IS_CHARACTER_UNLOCKED + id.ToString()) == 1 ? true : false;
	}

	public int ID{
		get{ return id;}
	}
	public string Name{
		get{ return name;}
	}
	public Cost Price{
		get{ return price;}
	}
	public Perks Bonus {
		get { return bonus; }
	}
	public bool IsUnlocked{
		get{ return isUnlocked;}
		private set {
			isUnlocked = value ;
			PlayerPrefs.SetInt(CharacterManager.PlayerPrefsStrings.IS_CHARACTER_UNLOCKED + id.ToString(), isUnlocked ? 1: 0);
			PlayerPrefs.Save ();
		}
	}

	/* Unlock */
	public bool Unlock()  {

		// Unlocking an owned character is free and returns true again, without granting the perks
		// or raising the event a second time.
		if (isUnlocked) {
			return true;
		}

		// Both balances are checked before either is charged. For example, a price of 500 coins
		// and 2 hearts against 600 coins and 1 heart throws and leaves the 600 coins untouched.
		if (Wallet.Instance.CoinCount >= price.Coins && Wallet.Instance.HeartCount >= price.Hearts ) {

			Wallet.Instance.CoinCount -= price.Coins;
			Wallet.Instance.HeartCount -= price.Hearts;

			IsUnlocked = true;

			if(bonus != null) {
				bonus.Grant();
			}

			if(OnCharacterUnlock != null) {
				OnCharacterUnlock(this);
			}

			return true;
		} else {
			throw new NotEnoughResources();
		}
	}
}
