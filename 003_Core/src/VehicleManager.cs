/*
 * Holds the five vehicles and the selected one, runs first-launch setup, and re-raises each
 * vehicle's unlock event as its own. Awake builds the list with ids 0 to 4, so the list index
 * equals the id, which the indexer relies on. It then runs first-install setup and migration
 * before reading the selection and subscribing to the vehicles.
 */
using Core;
using System.Collections.Generic;
using System;
using UnityEngine;

public class VehicleManager : Singleton<VehicleManager>
{
	public class PlayerPrefsStrings
	{
		public const string SELECTED_VEHICLE = "VehicleManager.SelectedVehicle";
		public const string IS_VEHICLE_UNLOCKED = "VehicleManager.IsVehicleUnlocked.";
	}

	public delegate void VehicleEvent(Vehicle vehicle);

	public event VehicleEvent OnVehicleUnlock;
    public class LockedVehicleException : Exception {}
		
	Vehicle selectedVehicle;

    List<Vehicle> vehicles = new List<Vehicle>();

	public List<Vehicle> Vehicles
	{
        get { return vehicles; }
	}

    /// <summary>
    /// Looks up by list index, so an id outside 0 to 4 throws from the list indexer.
    /// </summary>
    public Vehicle this[int id]
    {
        get { return vehicles[id]; }
    }

#region Lifecycle Event Handlers

	private void Awake()
	{
        int id = 0;
        
        this.vehicles.Clear();
        this.vehicles.Add(new Vehicle(id++, "Zoom", new Cost(0, 0), null));
        this.vehicles.Add(new Vehicle(id++, "Lamy", new Cost(5000, 0), new Perks(0, 0, 2)));
        this.vehicles.Add(new Vehicle(id++, "BX100", new Cost(7500, 0), new Perks(0, 0, 3)));
        this.vehicles.Add(new Vehicle(id++, "Aktiva", new Cost(25000, 0), new Perks(0, 5, 5)));
        this.vehicles.Add(new Vehicle(id++, "Harvey", new Cost(100000, 0), new Perks(0, 25, 25)));

        // On first launch vehicle 0 costs nothing, so its Unlock succeeds. Its unlock event fires
        // before the subscription below, and migration may then overwrite the selection and unlock
        // flags written here.
        if (PlayerPrefs.GetInt("VehicleManager.Installed") == 0)
        {
            this.Vehicles[0].Unlock();
            this.SelectedVehicle = this.Vehicles[0];

            this.UpgradePreviousSettings();

            PlayerPrefs.SetInt("VehicleManager.Installed", 1);
        }

        // Read after migration so that a migrated selection is used; a missing key gives vehicle
        // 0.
        this.selectedVehicle = this[PlayerPrefs.GetInt(PlayerPrefsStrings.SELECTED_VEHICLE)];

        // Subscribed after migration so that vehicles rebuilt there also get the handler.
        foreach (Vehicle vehicle in this.vehicles)
        {
            vehicle.OnVehicleUnlock += HandleOnVehicleUnlock;
        }
	}

    void HandleOnVehicleUnlock(Vehicle vehicle)
    {
        if (OnVehicleUnlock != null)
        {
            OnVehicleUnlock(vehicle);
        }
    }

#endregion Lifecycle Event Handlers

    public int UnlockedVehiclesCount()
    {
        int count = 0;

        foreach (Vehicle vehicle in this.vehicles)
        {
            if (vehicle.IsUnlocked)
            {
                count++;
            }
        }

        return count;
    }

#region Old Data Migration

    /// <summary>
    /// Moves the old "Scooter" selection and the "scooter1" to "scooter5" unlock flags onto the
    /// current keys; for example "scooter3" becomes the flag for id 2.
    /// </summary>
    private void UpgradePreviousSettings()
	{
		if (PlayerPrefs.HasKey("Scooter"))
		{
            PlayerPrefs.SetInt(PlayerPrefsStrings.SELECTED_VEHICLE, PlayerPrefs.GetInt("Scooter"));
			PlayerPrefs.DeleteKey("Scooter");
		}

        for (int i = 0; i < 5; i++)
		{
            string stringPre = "scooter" + (i + 1).ToString();
            string stringPost = PlayerPrefsStrings.IS_VEHICLE_UNLOCKED + i.ToString();
			if (PlayerPrefs.HasKey(stringPre))
			{
                PlayerPrefs.SetInt(stringPost, PlayerPrefs.GetInt(stringPre));
				PlayerPrefs.DeleteKey(stringPre);
				// Built again so that it reads the migrated unlock flag.
				this.vehicles[i] = new Vehicle(i, this.vehicles[i].Name, this.vehicles[i].Price, this.vehicles[i].Bonus);
			}
		}
	}

#endregion

    public Vehicle SelectedVehicle
    {
        get { return this.selectedVehicle; }
        // A locked vehicle throws LockedVehicleException. During a run the choice is kept only in
        // memory, and OnApplicationQuit saves it.
        set
        {
            if (value.IsUnlocked)
            {
                if (!GameStateManager.Instance.IsRunning)
                {
                    PlayerPrefs.SetInt(PlayerPrefsStrings.SELECTED_VEHICLE, value.ID);
                    PlayerPrefs.Save();
                }

                this.selectedVehicle = value;
            }
            else
            {
                throw new LockedVehicleException();
            }
        }
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt(PlayerPrefsStrings.SELECTED_VEHICLE, this.selectedVehicle.ID);
        PlayerPrefs.Save();
    }
}
