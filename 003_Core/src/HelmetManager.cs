/*
 * Keeps the fixed list of helmet designs, the selected design, and one purchase price for
 * consumable helmets, persisting all of them in PlayerPrefs. Awake builds the list so that each id
 * equals its list position. On the first run it unlocks and selects the free entry at index 1 and
 * moves old-style keys to the current ones; then it reloads the selection and forwards every
 * helmet's unlock event through this manager. The selection setter rejects locked helmets and
 * saves only while no run is active. BuyHelmet checks the wallet, changes its counts, and reports
 * the purchase to Metrics and MissionManager.
 */
using UnityEngine;
using Core;
using System.Collections.Generic;
using Parse;


/* HelmetManager */
public class HelmetManager : Singleton<HelmetManager> {
	
	public class PlayerPrefsStrings {
		public const string SELECTED_HELMET		 		= "HelmetManager.SelectedHelmet";
		public const string IS_HELMET_UNLOCKED			= "HelmetManager.IsHelmetUnlocked.";
	}	
	
	public class LockedHelmetException : System.Exception{}
	

	/* Helmet select event deligator */
	public delegate void HelmetEvent ( Helmet helmet );
	public event HelmetEvent OnHelmetUnlock;
	
	
	private Helmet selectedHelmet;
	/// <summary>
	/// Price of one consumable helmet in BuyHelmet, separate from the unlock prices of the designs.
	/// </summary>
	private Cost helmetCost = new Cost (300, 0);
	
	private List<Helmet> helmets = new List<Helmet>();
	public List<Helmet> Helmets{
		get{ return helmets;}
	}
	public Helmet this[int id]{
		get{ return helmets[id]; }
	}

	public Cost HelmetCost {
		get {
			return helmetCost;
		}
	}
	
	//-- Singleton Methods --//
	void Awake () {

		int i =0;
		helmets.Clear();
			helmets.Add(new Helmet(i++, "Star Stripes", new Cost(5000, 0), null));
			// This entry costs nothing, so the first-run Unlock passes even with an empty wallet.
			helmets.Add(new Helmet(i++, "Route 66", new Cost(0, 0), null));
			helmets.Add(new Helmet(i++, "Flower Power", new Cost(5000, 0), null));
			helmets.Add(new Helmet(i++, "Speed Racer", new Cost(20000, 0), null));
			helmets.Add(new Helmet(i++, "Jolly Jock", new Cost(15000, 0), null));
			helmets.Add(new Helmet(i++, "Bold Biker", new Cost(10000, 0), null));
			helmets.Add(new Helmet(i++, "Affluent Avenger", new Cost(25000, 0), null));

			// If the game is played for the first time.
			if(PlayerPrefs.GetInt("HelmetManager.Installed") == 0) {
				// Unlock the default helmet
				Helmets[1].Unlock();
				// Update the selected helmet, for this time to the default.
				SelectedHelmet = Helmets[1];
				
				// Runs after the default was saved as selected, so an old stored selection, if one
				// exists, overwrites it.
				UpgradePreviousSettings();
				
				PlayerPrefs.SetInt("HelmetManager.Installed", 1);
			}
			
			// A missing key reads as 0 and would pick the first entry; the first-run block stores
			// 1, so a fresh install starts on the free helmet.
			selectedHelmet = this[PlayerPrefs.GetInt(PlayerPrefsStrings.SELECTED_HELMET)];

			foreach(Helmet helmet in helmets) {
				// Attached after any migration rebuild, so the handlers land on the objects kept
				// in the list.
				helmet.OnHelmetUnlock += HandleOnHelmetUnlock;
			}
	}
	
	void HandleOnHelmetUnlock (Helmet vehicle)
	{
		if(OnHelmetUnlock != null) {
			OnHelmetUnlock ( vehicle );
		}
	}
	
	public int UnlockedHelmetsCount() {
	
		int count = 0;
		foreach (Helmet helmet in helmets) {
			if(helmet.IsUnlocked) {
				count++;
			}
		}
		
		return count;
	}
	
	private void UpgradePreviousSettings() {
		if(PlayerPrefs.HasKey(key:"Helmet")) {
			PlayerPrefs.SetInt(key:PlayerPrefsStrings.SELECTED_HELMET, value:PlayerPrefs.GetInt("Helmet"));
			PlayerPrefs.DeleteKey("Helmet");
		}
		// Covers the seven entries. Old keys count from 1, so "Helmet7" maps to the new key ending
		// in ".6".
		for (int i=0; i < 7 ; i++)
		{		
			string oldHelmet = "Helmet"+(i+1).ToString();
			string newHelmet = PlayerPrefsStrings.IS_HELMET_UNLOCKED + i.ToString();
			if(PlayerPrefs.HasKey(oldHelmet)) {
				PlayerPrefs.SetInt(newHelmet, PlayerPrefs.GetInt(oldHelmet));
				PlayerPrefs.DeleteKey(oldHelmet);
				// Built again so that it reads the migrated unlock flag.
				helmets[i] = new Helmet(i, helmets[i].Name, helmets[i].Price, helmets[i].Bonus);
			}
		}
		
	}
	
	/* Helmets's selected is static, so we need tot save it only 
	* when it starts and app quits
	*/
	public Helmet SelectedHelmet {
		get {
			return selectedHelmet;	
		
		}
		set {
			if(value.IsUnlocked) {
				
				if (!GameStateManager.Instance.IsRunning) {
					PlayerPrefs.SetInt(key:PlayerPrefsStrings.SELECTED_HELMET,  value:value.ID);
					PlayerPrefs.Save();
				}
				selectedHelmet = value;
			}
			else {
				throw new LockedHelmetException();
			}
		}
	}

	public void BuyHelmet() {

		// Example: 300 coins or more passes the check, while 299 throws and leaves the wallet
		// unchanged.
		if(Wallet.Instance.CoinCount >= HelmetCost.Coins && Wallet.Instance.HeartCount >= helmetCost.Hearts)
		{
			Wallet.Instance.CoinCount -= helmetCost.Coins;
			Wallet.Instance.HeartCount += helmetCost.Hearts;
			Wallet.Instance.HelmetCount++;

			// These counters update only after the wallet check has passed.
			Metrics.Instance.HelmetsBought++;
			MissionManager.Instance.TrackBuyHelmet(1);
		}
		else {
			throw new Wallet.NotEnoughResourcesException(); 
		}
	}

	void OnApplicationQuit() {
		// Also saves a selection made during a run, which the setter left unsaved.
		PlayerPrefs.SetInt(key:PlayerPrefsStrings.SELECTED_HELMET,  value:selectedHelmet.ID);
		PlayerPrefs.Save();
	}
}
