/*
 * Represents one helmet with a price and optional perks, and tracks its unlocked state in
 * PlayerPrefs under a key built from its id. The constructor reads that flag. Unlock charges the
 * wallet, saves the flag, grants the perks and raises the unlock event, and Select stores this id
 * as the chosen helmet.
 */
using UnityEngine;
using Core;

public class Helmet {

	public class PlayerPrefsStrings {
		public const string SELECTED_HELMET		 		= "HelmetManager.SelectedHelmet";
		public const string IS_HELMET_UNLOCKED			= "HelmetManager.IsHelmetUnlocked.";
	}	



	public class NotEnoughResources : System.Exception{}
	
	/* Helmet select event deligator */
	public delegate void HelmetEvent ( Helmet helmet);
	public event HelmetEvent OnHelmetUnlock;
	
	private int id;
	private string name;
	
	private Cost price;
	private Perks bonus;
	
	private bool isUnlocked;
	
	public Helmet(int id, string name, Cost cost, Perks bonus){
		
		this.id = id;
		this.name = name;
		this.price = cost;
		this.bonus = bonus;
		
		// A missing key reads as 0, so a helmet with a new id starts locked.
		this.isUnlocked = PlayerPrefs.GetInt(PlayerPrefsStrings.IS_HELMET_UNLOCKED + id.ToString()) == 1 ? true : false;
		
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
			PlayerPrefs.SetInt(PlayerPrefsStrings.IS_HELMET_UNLOCKED + id.ToString(), isUnlocked ? 1: 0);
			PlayerPrefs.Save ();
		} 
	}
	
	/* Unlock */
	public bool Unlock()  {
		
		// Returns true without charging the wallet again.
		if (isUnlocked) {
			return true;
		}
		
		// Both currencies must cover the price. With 4000 coins against a 5000-coin price it
		// throws NotEnoughResources and changes nothing.
		if (Wallet.Instance.CoinCount >= price.Coins && Wallet.Instance.HeartCount >= price.Hearts ) {
			
			Wallet.Instance.CoinCount -= price.Coins;
			Wallet.Instance.HeartCount -= price.Hearts;
			
			// Going through the setter saves the flag at once.
			IsUnlocked = true;
			
			if(bonus != null) {
				bonus.Grant();
			}
			
			if(OnHelmetUnlock != null) {
				OnHelmetUnlock(this);
			}
			
			return true;
		} else {
			throw new NotEnoughResources();	
		}
	}
	
	/* Select */
	public void Select() {
		PlayerPrefs.SetInt(key:PlayerPrefsStrings.SELECTED_HELMET,  value:ID);
		PlayerPrefs.Save ();
	}
}
