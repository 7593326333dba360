using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manages mystery boxes
/// </summary>
public class MysteryBoxManager : Singleton<MysteryBoxManager>
{
    /// <summary>
    /// List of all the mystery boxes accumulated.
    /// </summary>
    private List<MysteryBox> unOpenedMysteryBoxes = new List<MysteryBox>();

    /// <summary>
    /// Animation State for Opening Mystery Box
    /// </summary>
    public int animState = 0;

    /// <summary>
    /// Gift Box Opening event
    /// </summary>
    public event MysteryBoxState OnMysteryBoxOpen;

    /// <summary>
    /// Gift Box closed event
    /// </summary>
    public event MysteryBoxState OnMysteryBoxClose;

    /// <summary>
    /// Delegate for Gift box state events
    /// </summary>
    public delegate void MysteryBoxState();

    /// <summary>
    /// Adds the accumulated mystery boxes during gameplay
    /// </summary>
    void Awake()
    {
        // Only the number of boxes is stored, not their contents. Each box is rolled again at
        // startup, so what is inside can differ from before the restart.
        int nrFreeMysteryBoxes = PlayerPrefs.GetInt("MysteryBoxManager.FreeGiftCount");
        for (int i = 0; i < nrFreeMysteryBoxes; i++)
        {
            AddAMysteryBox(GetFreeGift());
        }
    }

    /// <summary>
    /// Stores the number of accumulated mystery boxes on Game Quit
    /// </summary>
    void OnApplicationQuit()
    {
        // Saves only the count. Boxes opened through OpenMysteryBox directly were never in this
        // list and are not counted.
        PlayerPrefs.SetInt("MysteryBoxManager.FreeGiftCount", unOpenedMysteryBoxes.Count);
    }

    /// <summary>
    /// Invoking Mystery Box Close method
    /// </summary>
    public void MysteryBoxClosed()
    {
        if (null != OnMysteryBoxClose)
        {
            OnMysteryBoxClose();
        }
    }

    /// <summary>
    /// Invoking Mystery Box Opening method
    /// </summary>
    public void MysteryBoxOpened()
    {
        if (null != OnMysteryBoxOpen)
        {
            OnMysteryBoxOpen();
        }
    }

    /// <summary>
    /// Adds mystery box to the queue
    /// </summary>
    /// <param name="mysteryBox">Mystery box object</param>
    public void AddAMysteryBox(MysteryBox mysteryBox)
    {
        unOpenedMysteryBoxes.Add(mysteryBox);
    }

    /// <summary>
    /// Opens up Mystery Boxes durin transitions
    /// </summary>
    public void TriggerMysteryBoxChainReaction()
    {
        // The list is cleared after the loop because removing items inside the foreach would
        // throw.
        foreach (MysteryBox mysteryBox in unOpenedMysteryBoxes)
        {
            if (mysteryBox != null)
            {
                // show the next mystery box
                OpenMysteryBox(mysteryBox);
            }
        }

        // need to do this since its much cleaner than checking the first in list > 0
        unOpenedMysteryBoxes.Clear();
    }

    /// <summary>
    /// Opens up mystery box
    /// </summary>
    /// <param name="mysteryBox"></param>
    public void OpenMysteryBox(MysteryBox mysteryBox)
    {
        Debug.Log("MysteryBoxManager:OpenMysteryBox");

        GameObject mysteryBoxUI = Instantiate(Resources.Load("Prefabs/MysteryBoxUI")) as GameObject;
        GameObject rewardAmount = mysteryBoxUI.transform.Find("Canvas/Panel/Reward/RewardAmount").gameObject;

        Animator mysteryBoxCameraAnim = mysteryBoxUI.GetComponent<Animator>();
        
        if (null == mysteryBoxUI)
        {
            throw new System.NullReferenceException("mysteryBoxUI");
        }

        if (null == rewardAmount)
        {
            throw new System.NullReferenceException("rewardAmount");
        }

        if (null == mysteryBoxCameraAnim)
        {
            throw new System.NullReferenceException("mysteryBoxCameraAnim");
        }

        if (mysteryBox != null)
        {
            // credit it to the users wallet atleast once.
            // This is to make sure this mystery box rewards wont be missed
            mysteryBox.AddContentsToWallet();

            // Only one reward kind is shown, in the order coins, then hearts, then helmets, even
            // if the box holds more than one kind. animState 0, 1 and 2 match these three cases.
            if (mysteryBox.CoinCount > 0)
            {
                animState = 0;
                rewardAmount.GetComponent<Text>().text = mysteryBox.CoinCount + " Coins";
            }
            else if (mysteryBox.HeartCount > 0)
            {
                animState = 1;
                rewardAmount.GetComponent<Text>().text = mysteryBox.HeartCount + " Hearts";
            }
            else if (mysteryBox.HelmetCount > 0)
            {
                animState = 2;
                mysteryBoxCameraAnim.SetInteger("HelmetSelected", HelmetManager.Instance.SelectedHelmet.ID);
                rewardAmount.GetComponent<Text>().text = mysteryBox.HelmetCount + " Helmets";
            }
            else
            {
                return;
            }

            // we need to display this even while transition is in progress

            Singleton<DisplayQueue>.Instance.Add(mysteryBoxUI);
        }
    }

    /// <summary>
    /// Uses probability to grant a Mystery Box for free.
    /// </summary>
    /// <returns>MysteryBox object</returns>
    public MysteryBox GetFreeGift()
    {
        // Free gifts and collectable boxes both use the same table in GetMysteryBox.
        return GetMysteryBox();
    }

    /// <summary>
    /// Uses probability to grant a Mystery Box for In-App Purchase 
    /// currently the same algorithm is used for both purposes
    /// </summary>
    /// <returns>MysteryBox object</returns>
    public MysteryBox GetCollectableBox()
    {
        return GetMysteryBox();
    }

    /// <summary>
    /// Mystery Box Probability Mapping.
    /// </summary>
    /// <returns>MysteryBox object</returns>
    private MysteryBox GetMysteryBox()
    {
        // Bands by roll: 1-15 gives 1 heart, 16-20 gives 5 hearts, 21-45 gives 600 coins, 46-55
        // gives 1500 coins, 56-65 gives 500 coins, 66-70 gives 3 hearts, 71-80 gives 1500 coins
        // and 81-100 gives 1000 coins. Every box holds a single kind of reward.
        int probability = Random.Range(1, 101);
        if (probability >= 1 && probability <= 15) { return new MysteryBox(0, 1, 0); }
        if (probability >= 16 && probability <= 20) { return new MysteryBox(0, 5, 0); }
        if (probability >= 21 && probability <= 45) { return new MysteryBox(600, 0, 0); }
        if (probability >= 46 && probability <= 55) { return new MysteryBox(1500, 0, 0); }
        if (probability >= 56 && probability <= 65) { return new MysteryBox(500, 0, 0); }
        if (probability >= 66 && probability <= 70) { return new MysteryBox(0, 3, 0); }
        if (probability >= 71 && probability <= 80) { return new MysteryBox(1500, 0, 0); }
        if (probability >= 81 && probability <= 100) { return new MysteryBox(1000, 0, 0); }
        return null;
    }
}
