/*
 * Defines saved player data as a Serializable chain: PlayerBase holds identity, ad and VIP flags,
 * an update time and stage records, PlayerOnCloud adds lives, progress and totals, and UserData
 * adds the game config, tracks, characters and analytics counters. Stage records per-stage
 * progress and can copy itself, and CharacterData has no fields.
 */
using System;
using System.Collections.Generic;
using Firebase;
using UnityEngine;

[Serializable]
public class UserData : PlayerOnCloud
{
    public GameConfig gameConfig;
    public List<Track> tracks;
    public List<CharacterData> chars;

    public int totalStart = 0;
    public int totalPass = 0;
    public int totalEnd = 0;
    public int iapSuccess = 0;

    public int adsBannerImpression = 0;
    public int adsBannerClick = 0;
    public int adsIntersititialImpression = 0;
    public int adsIntersititialClick = 0;
    public int adsRewardedImpression = 0;
    public int adsRewardedClick = 0;

    public int totalOpen = 0;
    /// <summary>
    /// Taken in local-time ticks when the object is constructed.
    /// </summary>
    public long firstTimeOpen = DateTime.Now.Ticks;

    /// <summary>
    /// Field initializers run first, then the base constructors, then this body, which replaces
    /// stages with a fresh list and creates a GameConfig with its defaults.
    /// </summary>
    public UserData() : base()
    {
        gameConfig = new GameConfig();
        stages = new List<Stage>();
        tracks = new List<Track>();
        if (chars == null)
            chars = new List<CharacterData>();
        currentChar = 0;
        currentMap = 0;
    }
}

[Serializable]
public class PlayerOnCloud : PlayerBase
{
    public int currentLife;
    public int currentLifeCountDown;
    public long infinityLifeCountDown;

    public int lastPlayStage;
    public string lastPlayStageId;

    public bool isRated = false;

    // Default Track
    public int currentChar;

    // Default Map
    public int currentMap;

    // Credits
    public int totalCoin;
    public long totalPerfect;
    public long totalTimePlay;

    // AB Testing
    public string ABtesting = string.Empty;
}

[Serializable]
public class PlayerBase
{
    public string id;
    public string email;
    public string name;

    // Remove Ads
    public bool removedAds;
    public bool vip;

    // Database
    public string updateTime = new DateTime(1999, 1, 1).ToString();

    // Articles
    public List<Stage> stages = new List<Stage>();
}

[Serializable]
public class Stage
{
    public int numb; // 0 -> more

    public string id;
    public int index = 9999;
    public int perfect; // number
    public int process; // number
    public int rank; // 0 -> 10

    // store all time -> if download again will reset, 
    //     that's why we need store all time, then can calculate with database value
    public long totalPlay; 
    public long totalPlayPass; 
    public long totalPlayEnd; 
    public float totalTime; 

    public int unlock;
    public int unlockCost;
    public int unlockType;
    public long unlockTemp; // Unlock Temporarily

    public int bestScore;

    /// <summary>
    /// Returns a new Stage with the listed fields; the others keep their declared defaults, so
    /// numb, the pass and end totals, totalTime, unlockCost, unlockType and bestScore come back as
    /// 0.
    /// </summary>
    public Stage Clone()
    {
        return new Stage
        {
            id = this.id,
            index = this.index,
            perfect = this.perfect,
            process = this.process,
            rank = this.rank,
            totalPlay = this.totalPlay,
            unlock = this.unlock,
            unlockTemp = this.unlockTemp
        };
    }
}

[Serializable]
public class CharacterData
{
}
