/*
 * A buyable vehicle whose unlock state is kept in PlayerPrefs under a key built from its id.
 * Unlock pays its price from the Wallet, stores the flag, grants the perk and raises an event, and
 * Select stores its id as the chosen vehicle.
 */
using Core;
using System;
using UnityEngine;

public class Vehicle
{
    public class PlayerPrefsStrings
    {
        public const string SELECTED_VEHICLE = "VehicleManager.SelectedVehicle";
        public const string IS_VEHICLE_UNLOCKED = "VehicleManager.IsVehicleUnlocked.";
    }

    public class NotEnoughResources : Exception
    {

    }

    public delegate void VehicleEvent(Vehicle vehicle);

    public Vehicle(int id, string name, Cost cost, Perks bonus)
    {
        this.id = id;
        this.name = name;
        this.price = cost;
        this.bonus = bonus;
        // Read once here, for example from key "VehicleManager.IsVehicleUnlocked.2"; a missing key
        // reads 0, so the vehicle starts locked.
        this.isUnlocked = (PlayerPrefs.GetInt(PlayerPrefsStrings.IS_VEHICLE_UNLOCKED + id.ToString())) == 1 ? true : false;
    }

    int id;

    public int ID
    {
        get { return id; }
    }

    string name;

    public string Name
    {
        get { return name; }
    }

    Cost price;

    public Cost Price
    {
        get { return price; }
    }

    Perks bonus;

    public Perks Bonus
    {
        get { return bonus; }
    }

    bool isUnlocked;
    
    public bool IsUnlocked
    {
        get { return isUnlocked; }
        private set 
        {
            isUnlocked = value;

            PlayerPrefs.SetInt(PlayerPrefsStrings.IS_VEHICLE_UNLOCKED + id.ToString(), isUnlocked ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public event VehicleEvent OnVehicleUnlock;

    /// <summary>
    /// Returns true at once if the vehicle is already unlocked, without charging. Otherwise both
    /// currencies must cover the price, and it throws NotEnoughResources when either falls short;
    /// the Wallet setters record the spending.
    /// </summary>
    public bool Unlock()
    {
        if (isUnlocked == true)
        {
            return true;
        }

        if (
            Wallet.Instance.CoinCount >= this.price.Coins &&
            Wallet.Instance.HeartCount >= this.price.Hearts
           )
        {
            Wallet.Instance.CoinCount -= this.price.Coins;
            Wallet.Instance.HeartCount -= this.price.Hearts;

            this.IsUnlocked = true;

            if (this.bonus != null)
            {
                this.bonus.Grant();
            }

            if (OnVehicleUnlock != null)
            {
                OnVehicleUnlock(this);
            }

            return true;
        }

        throw new NotEnoughResources();
    }

    /// <summary>
    /// Only writes the preference; it does not change VehicleManager's selectedVehicle field.
    /// </summary>
    public void Select()
    {
        PlayerPrefs.SetInt(PlayerPrefsStrings.SELECTED_VEHICLE, this.id);
        PlayerPrefs.Save();
    }
}
