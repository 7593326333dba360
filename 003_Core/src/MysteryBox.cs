using Core;
using UnityEngine;

/// <summary>
/// Represents the rewards situated inside a present box.
/// </summary>
public class MysteryBox
{
    private long coinCount;
    private int heartCount;
    private int helmetCount;
    private bool isAddedToWallet;

    public MysteryBox(long coinCount, int heartCount, int helmetCount)
    {
        this.coinCount = coinCount;
        this.heartCount = heartCount;
        this.helmetCount = helmetCount;
    }

    public long CoinCount
    {
        get { return coinCount; }
    }

    public long HeartCount
    {
        get { return heartCount; }
    }

    public long HelmetCount
    {
        get { return helmetCount; }
    }

    /// <summary>
    /// Rewards contained into the mystery box are added to the Player's currency inventory.
    /// (this methid can only be invocked once per object)
    /// </summary>
    public void AddContentsToWallet()
    {
        // The flag makes crediting a one-time action. Calling this again on the same object
        // changes nothing in the wallet.
        if (!isAddedToWallet)
        {
            // Zero counts are skipped, so a box credits only the currencies it actually holds. The
            // analytics event name includes the amount credited.
            if (coinCount > 0)
            {
                Wallet.Instance.CoinCount += coinCount;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Events:Misc Events:MysteryBox:CreditedToWallet_Coins_" + coinCount, 1);
            }

            if (heartCount > 0)
            {
                Wallet.Instance.HeartCount += heartCount;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Events:Misc Events:MysteryBox:CreditedToWallet_Hearts_" + heartCount, 1);
            }

            if (helmetCount > 0)
            {
                Wallet.Instance.HelmetCount += helmetCount;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Events:Misc Events:MysteryBox:CreditedToWallet_Helmets_" + helmetCount, 1);
            }

            isAddedToWallet = true;
        }
    }
}
