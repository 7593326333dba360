/*
 * Keeps the player's coins, hearts, head starts, helmets and a coin mirror value, loading them
 * from PlayerPrefs in Awake and granting starting amounts on first launch in Start. Each setter
 * checks the direction of the change and reports rises or drops to Metrics, MissionManager,
 * AchievementManager or UserInfo. A negative result throws the matching exception before anything
 * is stored. While a game is running the setters change only memory, and OnGamePause, OnGameEnd
 * and OnDestroy write all values to PlayerPrefs.
 */
using System;
using UnityEngine;

public class Wallet : Core.Singleton<Wallet> 
{
    private class PlayerPrefsStrings
    {
        public const string COIN_COUNT = "Wallet.CoinCount";
        public const string HEART_COUNT = "Wallet.HeartCount";
        public const string HEAD_START_COUNT = "Wallet.HeadStartCount";
        public const string HELMET_COUNT = "Wallet.HelmetCount";
        public const string COIN_MIRROR = "Wallet.CoinMirror";
        public const string MYSTERYBOX_COUNT = "Wallet.MysteryBoxCount";
    }

    public delegate void WalletContentChange();

    public event WalletContentChange OnCoinCountChanged;
    public event WalletContentChange OnHeartCountChanged;
    public event WalletContentChange OnHelmetCountChanged;

    public class NotEnoughResourcesException : Exception { }
    public class NotEnoughCoinsException : Exception { }
    public class NotEnoughHeartsException : Exception { }
    public class NotEnoughHeadStartsException : Exception { }
    public class NotEnoughHelmetsException : Exception { }
    public class NotEnoughMysteryBoxException : Exception { }

    /// <summary>
    /// Starting amounts granted by OnGameFirstLaunch; the coin mirror value is also the field
    /// initializer and the load default.
    /// </summary>
    private const long INITIAL_COIN_COUNT = 3300;
    private const int INITIAL_HEART_COUNT = 10;
    private const int INITIAL_HEAD_START_COUNT = 1;
    private const int INITIAL_HELMET_COUNT = 5;
    private const int INITIAL_COIN_MIRROR = 1;
    private const int INITIAL_MYSTERYBOX_COUNT = 1;

    /// <summary>
    /// The head start setter cuts rises down to this limit, so a value of 120 is stored as 99.
    /// </summary>
    public const int HEAD_START_INVENTORY_LIMIT = 99;

    private long coinCount;
    private int heartCount;
    private int headStartCount;
    private int helmetCount;
    private int coinMirror = INITIAL_COIN_MIRROR;

    private void CoinCountChanged()
    {
        if (OnCoinCountChanged != null)
        {
            OnCoinCountChanged();
        }
    }

    private void HeartCountChanged()
    {
        if (OnHeartCountChanged != null)
        {
            OnHeartCountChanged();
        }
    }

    private void HelmetCountChanged()
    {
        if (OnHelmetCountChanged != null)
        {
            OnHelmetCountChanged();
        }
    }

    public long CoinCount
    {
        get
        {
            return coinCount;
        }
        set
        {
            // Any rise counts as collected coins; the starting grant skips the setter.
            if (value > coinCount)
            {
                long coinsCollected = value - coinCount;
                Metrics.Instance.CoinsCollected += coinsCollected;
                MissionManager.Instance.TrackCollectCoins(coinsCollected);
                AchievementManager.Instance.achievementCoin += coinsCollected;
            }
            else
            {
                // A drop below zero throws before coinCount changes, so the balance stays as it
                // was. A drop from 500 to 200 reports 300 spent.
                if (value < 0)
                {
                    throw new NotEnoughCoinsException();
                }
                else
                {
                    MissionManager.Instance.TrackSpendCoins(coinCount - value);
                    UserInfo.Instance.UpdateArksSpent(coinCount - value);
                }
            }

            coinCount = value;
            CoinCountChanged();

            // During a run the new value stays in memory until WriteToPlayerPrefs stores it on
            // pause or end. Coins are stored as a string because the count is a long.
            if (!GameStateManager.Instance.IsRunning)
            {
                PlayerPrefs.SetString(PlayerPrefsStrings.COIN_COUNT, coinCount.ToString());
            }
        }
    }

    public int HeartCount
    {
        get
        {
            return heartCount;
        }
        set
        {
            // The branch is empty, so a rise in hearts is not reported anywhere.
            if (value > heartCount)
            {
            }
            else
            {
                if (value < 0)
                {
                    throw new NotEnoughHeartsException();
                }
                else
                {
                    MissionManager.Instance.TrackUseHearts(heartCount - value);

                    AchievementManager.Instance.achievementHeartsUsed += (heartCount - value);
                    UserInfo.Instance.UpdateEMPsSpent(Convert.ToInt64(heartCount - value));

                    // Adds one per drop, not one per heart: going from 10 to 7 adds 1 here but 3
                    // to the mission and achievement totals.
                    Metrics.Instance.oneTimeHeartsSpent++;
                }
            }

            heartCount = value;
            HeartCountChanged();
            if (!GameStateManager.Instance.IsRunning)
            {
            	PlayerPrefs.SetInt(PlayerPrefsStrings.HEART_COUNT, heartCount);
            }
        }
    }

    public int HeadStartCount
    {
        get
        {
            return headStartCount;
        }
        set
        {
            // Rises above the limit are cut to the limit; on a drop only negative values are
            // rejected.
            if (value > headStartCount)
            {
                if (value > HEAD_START_INVENTORY_LIMIT)
                {
                    value = HEAD_START_INVENTORY_LIMIT;
                }
            }
            else
            {
                if (value < 0)
                {
                    throw new NotEnoughHeadStartsException();
                }
            }

            headStartCount = value;
            if (!GameStateManager.Instance.IsRunning)
            {
            	PlayerPrefs.SetInt(PlayerPrefsStrings.HEAD_START_COUNT, headStartCount);
            }
        }
    }

    public int CoinMirror
    {
        get
        {
            return coinMirror;
        }
        set
        {
            // No checks or events; any value is accepted.
            coinMirror = value;
            if (!GameStateManager.Instance.IsRunning)
            {
                PlayerPrefs.SetInt(PlayerPrefsStrings.COIN_MIRROR, coinMirror);
            }
        }
    }

    public int HelmetCount
    {
        get
        {
            return helmetCount;
        }
        set
        {
            // A rise reports the acquired helmets to MissionManager; a drop of 2 adds 2 to both
            // Metrics helmet counters.
            if (value > helmetCount)
            {
                MissionManager.Instance.TrackAcquireHelmets(value - helmetCount);
            }
            else
            {
                if (value < 0)
                {
                    throw new NotEnoughHelmetsException();
                }
                else
                {
                    Metrics.Instance.HelmetsUsed += (helmetCount - value);
                    Metrics.Instance.oneTimeHelmetsUsed += (helmetCount - value);
                }
            }


            helmetCount = value;
            HelmetCountChanged();
            if (!GameStateManager.Instance.IsRunning)
            {
            	PlayerPrefs.SetInt(PlayerPrefsStrings.HELMET_COUNT, helmetCount);
            }
        }
    }

    /// <summary>
    /// Missing keys read as 0, except the coin mirror, which defaults to 1. The change events are
    /// raised so that listeners registered by now see the loaded values.
    /// </summary>
    private void Awake()
    {
        // Convert.ToInt64 throws if the stored string is not a number.
        coinCount = Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefsStrings.COIN_COUNT, "0"));
        CoinCountChanged();

        heartCount = PlayerPrefs.GetInt(PlayerPrefsStrings.HEART_COUNT);
        HeartCountChanged();

        headStartCount = PlayerPrefs.GetInt(PlayerPrefsStrings.HEAD_START_COUNT);

        helmetCount = PlayerPrefs.GetInt(PlayerPrefsStrings.HELMET_COUNT);
        HelmetCountChanged();

        coinMirror = PlayerPrefs.GetInt(PlayerPrefsStrings.COIN_MIRROR,INITIAL_COIN_MIRROR);
    }

    /// <summary>
    /// Subscribed each time the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        GameStateManager.Instance.OnGameStart += OnGameStart;
        GameStateManager.Instance.OnGamePause += OnGamePause;
        GameStateManager.Instance.OnGameResume += OnGameResume;
        GameStateManager.Instance.OnGameEnd += OnGameEnd;
    }

    /// <summary>
    /// Runs after Awake has loaded zeros for a fresh install, so the grants replace them.
    /// </summary>
    private void Start()
    {
        if (PlayerPrefs.GetInt("Wallet.Installed", 0) == 0)
        {
            OnGameFirstLaunch();
            PlayerPrefs.SetInt("Wallet.Installed", 1);
        }
    }

    private void OnGameStart()
    {
    }

    private void OnGamePause()
    {
        WriteToPlayerPrefs();
    }

    private void OnGameResume()
    {
    }

    private void OnGameEnd()
    {
        WriteToPlayerPrefs();
    }

    /// <summary>
    /// PlayerPrefs is written directly as well as through the setters, so the starting amounts are
    /// stored even while a game is running. Hearts, head starts and helmets go through the setters
    /// as rises from 0; for example, helmets going from 0 to 5 report 5 acquired to MissionManager.
    /// </summary>
    private void OnGameFirstLaunch()
    {
        PlayerPrefs.SetString("Wallet.CoinCount", INITIAL_COIN_COUNT.ToString());
        // Set as Awake loads it, so the grant does not count as collected coins.
        this.coinCount = Wallet.INITIAL_COIN_COUNT;
        CoinCountChanged();

        PlayerPrefs.SetInt("Wallet.HeartCount", INITIAL_HEART_COUNT);
        this.HeartCount = Wallet.INITIAL_HEART_COUNT;

        PlayerPrefs.SetInt("Wallet.HeadStartCount", INITIAL_HEAD_START_COUNT);
        this.HeadStartCount = Wallet.INITIAL_HEAD_START_COUNT;

        PlayerPrefs.SetInt("Wallet.HelmetCount", INITIAL_HELMET_COUNT);
        this.HelmetCount = Wallet.INITIAL_HELMET_COUNT;

        PlayerPrefs.SetInt("Wallet.CoinMirror", INITIAL_COIN_MIRROR);
        this.CoinMirror = Wallet.INITIAL_COIN_MIRROR;
    }

    private void OnDestroy()
    {
        WriteToPlayerPrefs();
    }

    /// <summary>
    /// Stores all five values whatever the game state; PlayerPrefs.Save is not called here.
    /// </summary>
    private void WriteToPlayerPrefs()
    {
        PlayerPrefs.SetString(PlayerPrefsStrings.COIN_COUNT, CoinCount.ToString());
        PlayerPrefs.SetInt(PlayerPrefsStrings.HEART_COUNT, HeartCount);
        PlayerPrefs.SetInt(PlayerPrefsStrings.HEAD_START_COUNT, HeadStartCount);
        PlayerPrefs.SetInt(PlayerPrefsStrings.HELMET_COUNT, HelmetCount);
        PlayerPrefs.SetInt(PlayerPrefsStrings.COIN_MIRROR, CoinMirror);
    }
}
