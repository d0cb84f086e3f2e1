/*
 * Holds the game's tunable settings with built-in defaults: RemoteConfig declares shared values,
 * GameConfig adds game-specific ones, and PointBonus describes one scoring bonus. Constructing a
 * GameConfig runs the RemoteConfig constructor first and then GameConfig's own, so any base field
 * that GameConfig also assigns ends with GameConfig's value. All three classes are Serializable,
 * so they can be written to and read from stored data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameConfig : RemoteConfig
{
    // Platform
    public string appIdAndroid;

    /// <summary>
    /// Stored as text; new DateTime() is the minimum date and ToString formats it with the current
    /// culture, so the exact text differs by device locale.
    /// </summary>
    public string lastCheck;
    public int checkPerHour;

    public int countDieToRate;
    public int discountInHours;
    /// <summary>
    /// Not assigned in the constructor, so it stays at 0.
    /// </summary>
    public int discountEndDayOfWeek;

    // Render Center
    public int starToUnlockNewStage;

    public int pointSaveDafault;
    public int[] pointSave;
    public int[] pointStar;
    public int[] coinOnStar;

    public int[] cameraBehaviour;

    // Player
    public float minPlayerSpeed;
    public int[] minTimePerNoteLevel;

    public PointBonus[] pointBonus;

    // Stages
    public int unlockDefault;
    public int mapOffsetAppear;
    public int correctRoadRate;
    public int[] smallRoadRatePerStar;
    public float minDistanceForSmallRoad;
    public int[] jumpRatePerStar;

    /// <summary>
    /// The constructor fills this with seventeen entries.
    /// </summary>
    public List<string> admin;
    /// <summary>
    /// NonSerialized keeps these flags out of serialized data, so they start false in each new
    /// object.
    /// </summary>
    [NonSerialized] public bool showRemoveAdsButton;
    [NonSerialized] public bool showVIPButton;

    #region Default Config
    /// <summary>
    /// The base constructor has already run, so values assigned here replace RemoteConfig's
    /// defaults.
    /// </summary>
    public GameConfig() : base()
    {
        appIdAndroid = string.Empty;

        // Firebase Remote Config
        lastCheck = new DateTime().ToString();
        // Sets the base class field, so base and derived code see the same value.
        contentUpdateTime = "10/15/2018"; // => Test if new updated need download
        checkPerHour = 12;

        countDieToRate = 20;
        discountInHours = 48;

        starToUnlockNewStage = 2;

        pointSaveDafault = 30;
        pointSave = new int[] { 0, 30, 60 }; // point to save 0 - 99 correspond to star 0, 1, 2
        cameraBehaviour = new int[] { 0, 1, 2 }; // value to split camera position correspond to smooth 0, 1, 2 level
        pointStar = new int[] { 30, 60, 100 }; // min point to get star 0, 1, 2
        coinOnStar = new int[] { 10, 30, 50 }; // coin win correspond with star point got

        // Player
        minPlayerSpeed = 0.1f;
        minTimePerNoteLevel = new int[] { 50, 85, 100 };
        // Starts with a single PointBonus built with that class's own defaults.
        pointBonus = new PointBonus[] { new PointBonus() };

        // Stages
        unlockDefault = 1;
        mapOffsetAppear = 20;
        correctRoadRate = 20;
        // Three entries, one per star level, like the other per-star arrays set above.
        smallRoadRatePerStar = new int[] { 10, 6, 3 };
        minDistanceForSmallRoad = 3f;
        jumpRatePerStar = new int[] { 1, 1, 1 };

        // Admin
        admin = new List<string>
        {
            "admin01@mail.example",
            "admin02@mail.example",
            "admin03@mail.example",
            "admin04@mail.example",
            "admin05@mail.example",
            "admin06@mail.example",
            "admin07@mail.example",
            "admin08@mail.example",
            "admin09@mail.example",
            "admin10@mail.example",
            "admin11@mail.example",
            "admin12@mail.example",
            "admin13@mail.example",
            "admin14@mail.example",
            "admin15@mail.example",
            "admin16@mail.example",
            "admin17@mail.example",
        };
    }
    #endregion
}

[Serializable]
public class RemoteConfig
{
    public int lifeMax;
    public int lifeBySeconds;
    public int lifeEachWatchAds;
    public int lifeEachPurchase;
    public int lifeInfinityInHour;

    public int countDieToShowAds;
    public int timePlayToCountDie;
    public int timePlayToCountDieReduce;
    public int countRebornToShowAds;
    public int starShowAds;

    public int unlockStageTemp;

    public float timeRebornCountDown;

    public float levelScale;

    public string contentVerion;

    public float starToUnlockDiscount;

    public string contentUpdateTime;

    public string testingAB;

    #region Default Config
    /// <summary>
    /// Sets a default for every field; GameConfig's constructor runs after this one and can replace
    /// any of them.
    /// </summary>
    public RemoteConfig()
    {

        lifeMax = 12;
        lifeBySeconds = 180;
        lifeEachWatchAds = 12;
        lifeEachPurchase = 50;
        lifeInfinityInHour = 24;

        countDieToShowAds = 3;
        timePlayToCountDie = 15;
        timePlayToCountDieReduce = 30;
        countRebornToShowAds = 1;
        starShowAds = 3;

        unlockStageTemp = 60;

        timeRebornCountDown = 3f;

        levelScale = 1;

        contentVerion = string.Empty;

        starToUnlockDiscount = 0.5f;

        // The minimum date formatted with the current culture; GameConfig overwrites it with its
        // own value.
        contentUpdateTime = new DateTime().ToString();

        testingAB = string.Empty;
    }
    #endregion
}

[Serializable]
public class PointBonus
{
    public int type; // 0: miss, 1: good, 2: excellent, 3: perfect, 4: special. 
    public int score; // bonus point
    public float range; // range slider
    /// <summary>
    /// Each new GameConfig starts with one bonus built by this constructor.
    /// </summary>
    public PointBonus()
    {
        type = 3;
        score = 1;
        range = 0.35f;
    }
    
}
