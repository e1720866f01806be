/*
 * Holds the game's long-lived state in one persistent singleton. On Awake it loads currencies,
 * counters, single-mode data, touch weapon data, enemy base stats, player and merchant data and
 * the hero roster from tagged ES2 files, building defaults for any tag that is absent. Gameplay
 * code changes these fields through the currency and stat methods, which refresh the GUIManager
 * display or the fight manager, and SaveGame writes them back when the app pauses or quits.
 * Prestige deletes only hero.txt and rebuilds that part, while RestartGame deletes every save
 * file. Gems go through DBManager funds instead of a field, and static helpers format and parse
 * abbreviated numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using MoreMountains.Tools;
using SIS;
using UnityEngine.SceneManagement;
using Combo;
using UnityEngine.Analytics;
using System;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.Advertisements;

/// <summary>
/// The GameManager is a persistent singleton that handles points and time
/// </summary>
public class GameManager : PersistentSingleton<GameManager>
{
    /// <summary>
    /// Callback type for listeners that must act just before a save; SaveGame invokes
    /// GameManagerOnQuit before it serializes anything, so subscribers can still update the shared
    /// fields.
    /// </summary>
    public delegate void ApplicationOnQuit();

    public ApplicationOnQuit GameManagerOnQuit;

    /// <summary>
    /// Gem listeners receive the amount being added, not the new balance.
    /// </summary>
    public delegate void OnGemChange(int amount);

    public OnGemChange GemChange;


    #region Memeber
    /// <summary>
    /// /Reference to current Member;
    /// </summary>
    [HideInInspector]
    public List<Member> currentMember;

    /// <summary>
    /// SaveGame and GetCurrentTeam index this list by member._id, so each member must sit at the
    /// position equal to its id, as Initdb builds it with ids 0 to 4 in order.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// Reference to the team member list
    /// </summary>
    public List<Member> teamMember;
    #endregion
    #region Enemy
    /// <summary>
    /// Per-enemy base values, five entries by default; UpdateDropCoinValue scales their coin values
    /// in place, and they are persisted under the enemybasestat1 tag in hero.txt.
    /// </summary>
    [HideInInspector]
    public List<Enemy> EnemiesBaseStat;
    #endregion
    [HideInInspector]
    public TouchWeapon touchWeapon;

    /// <summary>
    /// Keyed counters for the current run, with the default key set listed in LoadSingleMode;
    /// SaveGame overwrites "formTime" with the current seconds since 1970 on every save.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, long> singleModeData;

    [HideInInspector]
    public PlayerData playerData;

    [HideInInspector]
    public MerchantData merchantData;

    /// <summary>
    /// Applied once in Awake; changing it later has no effect until Application.targetFrameRate is
    /// assigned again.
    /// </summary>
    public int TargetFrameRate = 300;

    public TouchWeaponData touchWeaponData;

    /// <summary>
    /// These three counters live in db.txt, so Prestige keeps them and only RestartGame zeroes
    /// them.
    /// </summary>
    [HideInInspector]
    public int flyPackCount;
    [HideInInspector]
    public int backtimeCount;
    [HideInInspector]
    public int backtimeDecepticonCount;


    #region Currency
    /// <summary>
    /// String game currency
    /// </summary>
    [HideInInspector]
    public static string coinStr = "coin";
    /// <summary>
    /// String game currency
    /// </summary>
    [HideInInspector]
    public static string spartStr = "spart";
    /// <summary>
    /// String game currency
    /// </summary>
    [HideInInspector]
    public static string gemStr = "gem";
    #endregion

    /// <summary>
    /// currentPart is stored under the "spart" tag and the merchant ticket count also goes to
    /// db.txt; both survive Prestige.
    /// </summary>
    public long currentPart;
    public long currentMerchantTicket;
    /// <summary>
    /// Both CoinsCurrrency values are stored in hero.txt, which Prestige deletes, so they start
    /// again from zero after a prestige.
    /// </summary>
    public CoinsCurrrency currentCoins;
    public CoinsCurrrency lastMainUpdateCost;
    /// <summary>
    /// The current time scale.
    /// </summary>
    public float TimeScale
    {
        // Only Reset assigns this property; SetTimeScale and ResetTimeScale change Unity's
        // Time.timeScale and leave this value untouched.
        get;
        private set;
    }
    /// <summary>
    /// Is the game currently paused?
    /// </summary>
    public bool Paused { get; set; }

    /// <summary>
    /// On awake, we initialize our level and components.
    /// </summary>
    protected override void Awake()
    {
        // Keep the screen on
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //Set Maximun frame rate
        Application.targetFrameRate = TargetFrameRate;
        #region Load db Pos,tpos Data from File
        // Values in hero.txt belong to the current run and are removed by Prestige, while values
        // in db.txt carry across prestiges; each missing tag falls back to zero.
        if (ES2.Exists("hero.txt?tag=coins"))
            this.currentCoins = ES2.Load<CoinsCurrrency>("hero.txt?tag=coins");
        else
            this.currentCoins = new CoinsCurrrency(0);

        if (ES2.Exists("hero.txt?tag=lastUpdateMainCost"))
            this.lastMainUpdateCost = ES2.Load<CoinsCurrrency>("hero.txt?tag=lastUpdateMainCost");
        else
            this.lastMainUpdateCost = new CoinsCurrrency(0);

        if (ES2.Exists("db.txt?tag=spart"))
            this.currentPart = ES2.Load<long>("db.txt?tag=spart");
        else
            this.currentPart = 0;

        if (ES2.Exists("db.txt?tag=currentMerchantTicket"))
            this.currentMerchantTicket = ES2.Load<long>("db.txt?tag=currentMerchantTicket");
        else
            this.currentMerchantTicket = 0;

        if (ES2.Exists("db.txt?tag=flyPackCount"))
            this.flyPackCount = ES2.Load<int>("db.txt?tag=flyPackCount");
        else
            this.flyPackCount = 0;

        if (ES2.Exists("db.txt?tag=backtimeDecepticonCount"))
            this.backtimeDecepticonCount = ES2.Load<int>("db.txt?tag=backtimeDecepticonCount");
        else
            this.backtimeDecepticonCount = 0;

        if (ES2.Exists("db.txt?tag=backtimeCount"))
            this.backtimeCount = ES2.Load<int>("db.txt?tag=backtimeCount");
        else
            this.backtimeCount = 0;
        #endregion

        // Order matters: LoadSingleMode creates touchWeaponData before LoadPlayerData may scale
        // it, and playerData must exist before GetCurrentTeam builds a default team from its
        // unlocked heroes. When GetCurrentTeam has to create a new roster here, the bonus flag it
        // sets is not consumed during Awake, because LoadPlayerData has already run.
        this.LoadSingleMode();
        this.LoadEnemyBaseStat();
        this.LoadPlayerData();
        this.GetCurrentTeam();

        // Push notifications are initialised with an opened-notification handler that does
        // nothing.
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();
    }

    private void Start()
    {
        // The analytics component may not be present in the scene, so every use of its instance is
        // guarded.
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogScreen("Begin game");
        }
        // The ad SDK is initialised for rewarded video only; validateIntegration only checks the
        // setup and logs the result.
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", new string[] { IronSourceAdUnits.REWARDED_VIDEO });
        IronSource.Agent.validateIntegration();
    }

    /// <summary>
    /// Left empty, so opening a notification only brings the app forward.
    /// </summary>
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

    /// <summary>
    /// Save game data
    /// </summary>
    public void SaveGame()
    {
        // On Quit
        if (GameManagerOnQuit != null)
        {
            // Listeners run first, so any values they write into the fields below are included in
            // this save.
            GameManagerOnQuit();
        }

        #region Save Team
        // Without a current team, neither team list is written, and the roster keeps whatever was
        // last saved.
        if (currentMember != null)
        {
            foreach (Member member in currentMember)
            {
                // Writes each active member back into the roster slot matching its id; a member
                // whose _id is outside the roster range throws before anything is saved.
                teamMember[member._id] = member;
            }
            ES2.Save<Member>(teamMember, "hero.txt?tag=memberTeam");
            ES2.Save<Member>(currentMember, "hero.txt?tag=currentTeam");
        }
        #endregion
        #region Save Single Mode
        if (singleModeData != null)
        {
            // DateTime.Now is local time, so formTime counts seconds since 1970 on the local clock
            // rather than in UTC.
            DateTime epochStart = new System.DateTime(1970, 1, 1);
            TimeSpan timeSpan = DateTime.Now - epochStart;

            singleModeData["formTime"] = (long)timeSpan.TotalSeconds;
            ES2.Save<string, long>(singleModeData, "hero.txt?tag=singleMode");
        }
        if (touchWeaponData != null)
        {
            ES2.Save<TouchWeaponData>(touchWeaponData, "hero.txt?tag=touchWeaponData");
        }
        #endregion
        #region Save Enemy
        if (EnemiesBaseStat != null)
        {
            ES2.Save<Enemy>(EnemiesBaseStat, "hero.txt?tag=enemybasestat1");
        }
        #endregion
        #region Save db
        // Unlike the guarded blocks above, these values are written unconditionally, so they must
        // have been loaded or created before the first save.
        ES2.Save<CoinsCurrrency>(this.currentCoins, "hero.txt?tag=coins");
        ES2.Save<CoinsCurrrency>(this.lastMainUpdateCost, "hero.txt?tag=lastUpdateMainCost");
        ES2.Save<PlayerData>(this.playerData, "db.txt?tag=playerData");
        ES2.Save<MerchantData>(this.merchantData, "db.txt?tag=merchantData");
        ES2.Save<long>(this.currentPart, "db.txt?tag=spart");
        ES2.Save<long>(this.currentMerchantTicket, "db.txt?tag=currentMerchantTicket");
        ES2.Save<int>(this.flyPackCount, "db.txt?tag=flyPackCount");
        ES2.Save<int>(this.backtimeCount, "db.txt?tag=backtimeCount");
        ES2.Save<int>(this.backtimeDecepticonCount, "db.txt?tag=backtimeDecepticonCount");

        #endregion
        if (GoogleAnalyticsV4.instance != null)
        {
            // Requires FightManager.Instance to exist whenever analytics is active; the current
            // stage is sent as the event value.
            GoogleAnalyticsV4.instance.LogEvent("UserInfo", "OnQuit", "Stage", (long)FightManager.Instance.currentStage);
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Data is saved only when the app goes to the background, not on resume; the ad SDK is
        // told about both transitions.
        if (pause)
        {
            SaveGame();
        }
        IronSource.Agent.onApplicationPause(pause);
    }

    /// <summary>
    /// Save data when game close
    /// </summary>
    void OnApplicationQuit()
    {
        // On platforms that do not call OnApplicationQuit reliably, the pause save above is the
        // one that persists progress.
        SaveGame();
    }

    /// <summary>
    /// Resets the score, whether the game is paused and how the time flows
    /// </summary>
    public virtual void Reset()
    {
        // Resets only the property and the pause flag; Unity's Time.timeScale keeps its current
        // value.
        this.TimeScale = 1f;
        this.Paused = false;
    }

    /// <summary>
    /// Sets the current time flow.
    /// </summary>
    /// <param name="newTimeScale">New time scale.</param>
    public virtual void SetTimeScale(float newTimeScale)
    {
        // Only one previous scale is kept. Starting at 1, SetTimeScale(0) saves 1, but a second
        // SetTimeScale(0) saves 0, and ResetTimeScale then restores 0.
        this._savedTimeScale = UnityEngine.Time.timeScale;
        UnityEngine.Time.timeScale = newTimeScale;
    }

    /// <summary>
    /// Starts at 1 so that ResetTimeScale before any SetTimeScale leaves the game running at normal
    /// speed.
    /// </summary>
    protected float _savedTimeScale = 1f;
    /// <summary>
    /// Resets the time scale to the one saved previously
    /// </summary>
    public virtual void ResetTimeScale()
    {
        UnityEngine.Time.timeScale = this._savedTimeScale;
    }

    /// <summary>
    /// Pauses the game.
    /// </summary>
    public virtual void Pause()
    {
        // Acts as a toggle: a running game is frozen, and a game already at scale zero is resumed.
        if (Time.timeScale > 0.0f)
        {
            GameManager.Instance.SetTimeScale(0f);
            GameManager.Instance.Paused = true;
        }
        else
        {
            // Resumes at whatever scale SetTimeScale saved when the game froze.
            UnPause();
        }
    }

    /// <summary>
    /// Unpauses the game.
    /// </summary>
    public virtual void UnPause()
    {
        // Restores the scale saved by the last SetTimeScale call and clears the pause flag.
        GameManager.Instance.ResetTimeScale();
        GameManager.Instance.Paused = false;
    }

    /// <summary>
    /// Loading the specified scene.
    /// </summary>
    /// <param name="name">Name.</param>
    public virtual void LoadingSence(string name)
    {
        // The scene change goes through LoadingSceneManager rather than Unity's SceneManager
        // directly.
        LoadingSceneManager.LoadScene(name);
    }
    /// <summary>
    /// Submit a specific event.
    /// </summary>
    /// <param name="EventName"></param>
    /// <param name="data"></param>
    public void SubmitEvent(string EventName, Dictionary<string, object> data)
    {
        // Sends the event through Unity Analytics with the given parameters as-is.
        UnityEngine.Analytics.Analytics.CustomEvent(EventName, data);
    }


    #region RPG

    /// <summary>
    /// Initializes the database.
    /// </summary>
    public virtual void Initdb()
    {
        #region Team Member
        // Creates the five default heroes with ids 0 to 4 in list order, which keeps the rule that
        // roster position equals _id.
        List<Member> listMember = new List<Member>();
        listMember.Add(new Member().Create(0, "Optimus", 1, new CoinsCurrrency(2000), new CoinsCurrrency(2000), new CoinsCurrrency(2000), new CoinsCurrrency(12), new CoinsCurrrency(12), 1, "Optimus_0", 0));
        listMember.Add(new Member().Create(1, "BumbleBee", 1, new CoinsCurrrency(1000), new CoinsCurrrency(1000), new CoinsCurrrency(1000), new CoinsCurrrency(16), new CoinsCurrrency(16), 1, "BumbleBee_0", 0));
        listMember.Add(new Member().Create(2, "BulkHead", 1, new CoinsCurrrency(3000), new CoinsCurrrency(3000), new CoinsCurrrency(3000), new CoinsCurrrency(9), new CoinsCurrrency(9), 1, "BulkHead_0", 0));
        listMember.Add(new Member().Create(3, "Ratchet", 1, new CoinsCurrrency(1500), new CoinsCurrrency(1500), new CoinsCurrrency(1500), new CoinsCurrrency(12), new CoinsCurrrency(12), 1, "Ratchet_0", 0));
        listMember.Add(new Member().Create(4, "Magnus", 1, new CoinsCurrrency(2500), new CoinsCurrrency(2500), new CoinsCurrrency(2500), new CoinsCurrrency(14), new CoinsCurrrency(14), 1, "Magnus_0", 0));
        // Marks the roster as new so that the next LoadPlayerData call applies the prestige
        // percentages once.
        isNewSingleGame = true;
        ES2.Save<Member>(listMember, "hero.txt?tag=memberTeam");
        #endregion
    }
    protected bool isNewSingleGame;
    [HideInInspector]
    public int[] SlotStatRate = { 1, 24, 2016, 103357, 5298110 };

    /// <summary>
    /// Gets the current team.
    /// </summary>
    public virtual void GetCurrentTeam()
    {
        // With no saved roster, Initdb writes the default one first, so the load below always
        // finds the tag.
        if (ES2.Exists("hero.txt?tag=memberTeam"))
        {
        }
        else
        {
            this.Initdb();
        }
        // The roster is read back from storage even right after Initdb, so both paths return the
        // same kind of list.
        this.teamMember = ES2.LoadList<Member>("hero.txt?tag=memberTeam");
        currentMember = new List<Member>();
        if (ES2.Exists("hero.txt?tag=currentTeam"))
        {
            List<Member> currentTeamTemp = ES2.LoadList<Member>("hero.txt?tag=currentTeam");
            foreach (Member member in currentTeamTemp)
            {
                // The saved current team supplies only ids; the members themselves are taken from
                // the roster, so both lists refer to the same entries.
                this.currentMember.Add(this.teamMember[member._id]);
            }
        }
        else
        {

            // Runs only while no current team is saved. Each unlocked hero is scaled by its slot
            // rate and joins the team; hero 1's attack of 16 becomes 16 × 24 = 384. Once SaveGame
            // stores the team, this branch no longer runs, so the scaling is applied only once per
            // save.
            foreach (int hero in this.playerData.unlockHeroes)
            {
                this.teamMember[hero]._health *= this.SlotStatRate[hero];
                this.teamMember[hero]._currentHealth *= this.SlotStatRate[hero];
                this.teamMember[hero]._attack *= this.SlotStatRate[hero];
                this.currentMember.Add(teamMember[hero]);
            }
        }
    }
    /// <summary>
    /// Update currentTeam.
    /// </summary>
    public virtual void UpdateTeamOnCombat()
    {
        // Writes only the active team; roster changes wait for SaveGame.
        ES2.Save<Member>(currentMember, "hero.txt?tag=currentTeam");
    }
    /// <summary>
    /// Updates the stat of all member.
    /// </summary>
    /// <param name="statStr">Stat string.</param>
    /// <param name="bonus">Bonus.</param>
    public virtual void UpdateTeamMemberStat(string statStr, float bonus)
    {
        // Applies to every roster member, not just the active team. Any statStr other than
        // "attack" scales health, and a bonus of 0.1 multiplies by 1.1. Repeated calls compound,
        // and current health is left unchanged.
        foreach (Member member in teamMember)
        {
            if (statStr == "attack")
            {
                member._attack *= (bonus + 1);
            }
            else
            {
                member._health *= (bonus + 1);
            }
        }
    }
    /// <summary>
    /// Gets all team damage.
    /// </summary>
    /// <returns>All team damage.</returns>
    public virtual CoinsCurrrency GetAllTeamDamage()
    {
        // Sums attack over the active team only, starting from zero, so an empty team gives zero.
        CoinsCurrrency dmg = new CoinsCurrrency(0);
        foreach (Member member in currentMember)
        {
            dmg += member._attack;
        }
        return dmg;
    }

    #endregion

    #region Currency

    /// <summary>
    /// Gets the coin text.
    /// </summary>
    /// <returns>The coin text.</returns>
    /// <param name="coin">Coin.</param>
    public static string GetCoinText(CoinsCurrrency coin)
    {
        return coin.GetFormatted();
    }
    /// <summary>
    /// Gets the current coin.
    /// </summary>
    /// <returns>The current coin.</returns>
    public virtual CoinsCurrrency GetCurrentCoin()
    {
        return currentCoins;
    }
    /// <summary>
    /// Increases the coin.
    /// </summary>
    /// <param name="value">Value.</param>
    public virtual void IncreaseCoin(CoinsCurrrency value)
    {
        // Both coin methods refresh the gold display right away. DecreaseCoin subtracts whatever
        // it is given, so callers must check that the player can afford the cost first.
        currentCoins += value;
        GUIManager.Instance.UpdateGold();
    }
    /// <summary>
    /// Decreases the coin.
    /// </summary>
    /// <param name="value">Value.</param>
    public virtual void DecreaseCoin(CoinsCurrrency value)
    {
        currentCoins = currentCoins - value;
        GUIManager.Instance.UpdateGold();
    }

    /// <summary>
    /// Gets the current part.
    /// </summary>
    /// <returns>The current part.</returns>
    public virtual long GetCurrentPart()
    {
        return currentPart;
    }
    /// <summary>
    /// Increases the part.
    /// </summary>
    /// <param name="value">Value.</param>
    public virtual void IncreasePart(long value)
    {
        // Parts refresh their own display; merchant tickets below change the stored count without
        // any display refresh.
        currentPart += value;
        GUIManager.Instance.UpdateSpart();
    }

    /// <summary>
    /// Gets the current merchant ticket.
    /// </summary>
    /// <returns>The current merchant ticket.</returns>
    public virtual long GetCurrentMerchantTicket()
    {
        return currentMerchantTicket;
    }
    /// <summary>
    /// Increases the merchant ticket.
    /// </summary>
    /// <param name="value">Value.</param>
    public virtual void IncreaseMerchantTicket(long value)
    {
        currentMerchantTicket += value;
    }

    /// <summary>
    /// Gets the current gem.
    /// </summary>
    /// <returns>The current gem.</returns>
    public static int GetCurrentGem()
    {
        // Gems are kept in DBManager funds under the "gem" id, not in a field, so SaveGame does
        // not write them.
        return GetFunds(GameManager.gemStr);
    }
    /// <summary>
    /// Increases the gem.
    /// </summary>
    /// <param name="value">Value.</param>
    public virtual void IncreaseGem(int value)
    {
        // Listeners run before the funds change, so a handler that reads GetCurrentGem still sees
        // the old balance.
        if (GemChange != null)
        {
            GemChange(value);
        }
        GameManager.IncreaseFunds(GameManager.gemStr, value);
        GUIManager.Instance.UpdateGem();
    }
    #endregion

    /// <summary>
    /// Saves the hero s kill.
    /// </summary>
    /// <param name="tag">Tag.</param>
    /// <param name="data">Data.</param>
    public static void SaveHeroSKill(string tag, List<Skill> data)
    {
        // Each hero's skills are stored under "skill_" plus the given tag, in hero.txt.
        ES2.Save<Skill>(data, "hero.txt?tag=skill_" + tag);
    }
    /// <summary>
    /// Reset all skill point.
    /// </summary>
    public static void ResetAllSkillPoint()
    {
        // Builds a single default skill list and stores it under each of the five hero tags, so
        // every hero gets the same entries.
        List<Skill> skillListB;
        List<Skill> skillListT = new List<Skill>();
        skillListT.Add(new Skill().Create(1, 3, "Ultimate", "Bulk/0", string.Empty));
        skillListT.Add(new Skill().Create(0, 5, "Skill Left", "Bulk/1", ""));
        skillListT.Add(new Skill().Create(0, 7, "Full Stomach", "Bulk/2", ""));
        skillListT.Add(new Skill().Create(0, 8, "Toughness", "Bulk/3", ""));
        skillListT.Add(new Skill().Create(0, 5, "Fresh Meat", "Bulk/4", ""));
        skillListT.Add(new Skill().Create(0, 5, "Regeneration", "Bulk/5", "d"));
        skillListT.Add(new Skill().Create(0, 5, "Skill Right", "Bulk/6", ""));
        skillListT.Add(new Skill().Create(0, 8, "Big Guy", "Bulk/7", ""));
        skillListT.Add(new Skill().Create(0, 7, "Resilience", "Bulk/8", ""));
        skillListT.Add(new Skill().Create(0, 10, "Bash", "Bulk/9", ""));
        skillListT.Add(new Skill().Create(0, 3, "Anger Management", "Bulk/10", ""));
        skillListB = skillListT;
        ES2.Save<Skill>(skillListB, "hero.txt?tag=skill_BumbleBee");
        ES2.Save<Skill>(skillListB, "hero.txt?tag=skill_BulkHead");
        ES2.Save<Skill>(skillListB, "hero.txt?tag=skill_Optimus");
        ES2.Save<Skill>(skillListB, "hero.txt?tag=skill_Magnus");
        ES2.Save<Skill>(skillListB, "hero.txt?tag=skill_Ratchet");
    }
    /// <summary>
    /// Loadings the hero s kill.
    /// </summary>
    /// <returns>The hero s kill.</returns>
    /// <param name="tag">Tag.</param>
    public static List<Skill> LoadHeroSKill(string tag)
    {
        // Returns null when nothing is saved for the tag, so callers must handle a null list.
        if (ES2.Exists("hero.txt?tag=skill_" + tag))
            return ES2.LoadList<Skill>("hero.txt?tag=skill_" + tag);
        return null;
    }

    #region SingleMode
    /// <summary>
    /// Loads the single mode.
    /// </summary>
    public virtual void LoadSingleMode()
    {
        #region Touch weapon
        // A new touch weapon starts with 1 damage; the saved data is used whenever the tag exists.
        if (ES2.Exists("hero.txt?tag=touchWeaponData"))
        {
            this.touchWeaponData = ES2.Load<TouchWeaponData>("hero.txt?tag=touchWeaponData");
        }
        else
        {
            this.touchWeaponData = new TouchWeaponData().Create(new CoinsCurrrency(1), new CoinsCurrrency(0), 1, 0);
        }
        #endregion
        // The saved dictionary replaces the defaults as a whole, so keys added to the defaults
        // later will be absent from older saves.
        if (ES2.Exists("hero.txt?tag=singleMode"))
            this.singleModeData = ES2.LoadDictionary<string, long>("hero.txt?tag=singleMode");
        else
            this.singleModeData = new Dictionary<string, long>() {
                {"touchDmg", 1},
                {"currentStage", 0},
                {"currentWave", 1},
                {"mainUpdatePoint", 0},
                {"btnSlotCd_1", 0},
                {"max_btnSlotCd_1", 0},
                {"btnSlotCd_2", 0},
                {"max_btnSlotCd_2", 0},
                {"btnSlotCd_3", 0},
                {"max_btnSlotCd_3", 0},
                {"btnSlotCd_4", 0},
                {"max_btnSlotCd_4", 0},
                {"btnSlotCd_5", 0},
                {"max_btnSlotCd_5", 0},
                {"formTime",0},
                {"currentPartternID",0},
                {"powerBagCount",0},
                {"autoTapCount",0},
                {"airStrikeCount",0},
                {"airStrikeProjectileNumber",0},
                {"btnAirStrike",0},
                {"max_btnAirStrike",0}
            };
    }

    /// <summary>
    /// Updates the touch weapon dmg.
    /// </summary>
    /// <param name="dmg">Dmg.</param>
    public virtual void UpdateTouchWeaponDmg(CoinsCurrrency dmg)
    {
        // Adds to the stored damage and copies it to the live weapon. Nothing in this class
        // assigns touchWeapon, so it must be set from elsewhere before this runs.
        this.touchWeaponData.dmg += dmg;
        this.touchWeapon.damage = this.touchWeaponData.dmg;
    }
    /// <summary>
    /// Updates the drop coin value.
    /// </summary>
    /// <param name="coinBonus">Coin bonus.</param>
    public virtual void UpdateDropCoinValue(float coinBonus)
    {
        foreach (Enemy enemy in this.EnemiesBaseStat)
        {
            // Multiplies each enemy's coin value by 1 + bonus, so 0.2 turns 20 coins into 24.
            // Repeated calls compound on the already scaled value.
            enemy._coin *= coinBonus + 1;
        }
    }
    /// <summary>
    /// Loads the player data.
    /// </summary>
    public virtual void LoadPlayerData()
    {
        // Without saved data, playerData starts with empty lists and zero values, and the final
        // Create argument is 5.
        if (ES2.Exists("db.txt?tag=playerData"))
            this.playerData = ES2.Load<PlayerData>("db.txt?tag=playerData");
        else
            this.playerData = new PlayerData().Create(new List<int> { }, new List<int> { }, new List<int> { }, 0, new List<MythicStone> { }, 5);
        if (ES2.Exists("db.txt?tag=merchantData"))
            this.merchantData = ES2.Load<MerchantData>("db.txt?tag=merchantData");
        else
            this.merchantData = new MerchantData().Create(0, 0, 0, 0, 0, 0);
        // Apply prestige bonus
        if (this.isNewSingleGame)
        {
            foreach (Member member in teamMember)
            {
                // Prestige percentages apply to the new roster's stats, slot rate included.
                // Example: globalAttack 50 gives 1.5 times the attack. It runs once per new
                // roster, and the flag is cleared afterwards.
                member._attack = member._attack * ((this.playerData.globalAttack / 100f) + 1);
                member._health = member._health * ((this.playerData.globalHealth / 100f) + 1);
                member._currentHealth = member._health;
            }
            // (100 + globalAttack) / 100 is the same factor the members receive; globalAttack 50
            // turns 1 weapon damage into 1.5.
            this.touchWeaponData.dmg *= (100f + this.playerData.globalAttack) / 100f;
            this.isNewSingleGame = false;
        }
    }
    /// <summary>
    /// Updates the global gold stat.
    /// </summary>
    /// <param name="stat">Stat.</param>
    public virtual void UpdateGlobalGoldStat(float stat)
    {
    }
    /// <summary>
    /// Updates the global health stat.
    /// </summary>
    /// <param name="stat">Stat.</param>
    public virtual void UpdateGlobalHealthStat(float stat)
    {
        // stat is a percentage added on top of the current health, so 10 turns 1000 into 1100, and
        // repeated calls compound. Current health is refilled to the new maximum, and the fight
        // manager reached through the touch weapon is then refreshed.
        foreach (Member member in teamMember)
        {
            member._health = member._health + (member._health * (stat / 100f));
            member._currentHealth = member._health;
        }
        this.touchWeapon._fightManager.UpdateMemberStat();
    }
    /// <summary>
    /// Updates the global attack stat.
    /// </summary>
    /// <param name="stat">Stat.</param>
    public virtual void UpdateGlobalAttackStat(float stat)
    {
        // Same percentage rule as health, also applied to the touch weapon so that its stored and
        // live damage stay equal.
        foreach (Member member in teamMember)
        {
            member._attack = member._attack + (member._attack * (stat / 100f));
        }
        this.touchWeaponData.dmg = this.touchWeaponData.dmg + (this.touchWeaponData.dmg * (stat / 100f));
        this.touchWeapon.damage = this.touchWeaponData.dmg;
        this.touchWeapon._fightManager.UpdateMemberStat();
    }

    /// <summary>
    /// Checks the all stat.
    /// </summary>
    public virtual void CheckAllStat()
    {
        // Diagnostic only: logs the roster and both weapon damage values, then the enemy stats.
        foreach (Member member in teamMember)
        {
            Debug.Log("ID: " + member._id + " Att: " + member._attack.GetText() + " HP:" + member._health.GetText());
        }
        Debug.Log("TouchWeaponData: " + this.touchWeaponData.dmg.GetText() + " TouchWeapon: " + this.touchWeapon.damage.GetText());
        this.CheckEnemyStat();
    }
    /// <summary>
    /// Checks the enemy stat.
    /// </summary>
    public virtual void CheckEnemyStat()
    {
        // Enemies carry no id here, so list position serves as the logged EID.
        int index = 0;
        foreach (Enemy enemy in this.EnemiesBaseStat)
        {
            Debug.Log("EID: " + index + " coins: " + enemy._coin.GetText() + " att: " + enemy._attack.GetText() + " hp: " + enemy._health.GetText());
            index++;
        }
    }
    /// <summary>
    /// Updates the stat of all member by new stone.
    /// </summary>
    /// <param name="stone">Stone.</param>
    public virtual void UpdateStatByNewStone(MythicStone stone)
    {
    }
    /// <summary>
    /// Loads the enemy base stat.
    /// </summary>
    public virtual void LoadEnemyBaseStat()
    {
        // Defaults are saved as soon as they are built, so the next load reads them from the file.
        if (ES2.Exists("hero.txt?tag=enemybasestat1"))
            this.EnemiesBaseStat = ES2.LoadList<Enemy>("hero.txt?tag=enemybasestat1");
        else
        {
            this.EnemiesBaseStat = new List<Enemy> {
                    new Enemy().Create(new CoinsCurrrency(20), new CoinsCurrrency(2), new CoinsCurrrency(2), new CoinsCurrrency(2), 0),
                    new Enemy().Create(new CoinsCurrrency(40), new CoinsCurrrency(6), new CoinsCurrrency(5), new CoinsCurrrency(5), 0),
                new Enemy().Create(new CoinsCurrrency(75), new CoinsCurrrency(12), new CoinsCurrrency(8), new CoinsCurrrency(8), 0),
                new Enemy().Create(new CoinsCurrrency(184), new CoinsCurrrency(24), new CoinsCurrrency(48), new CoinsCurrrency(48), 0),
                new Enemy().Create(new CoinsCurrrency(276), new CoinsCurrrency(36), new CoinsCurrrency(65), new CoinsCurrrency(65), 0)
                };
            ES2.Save<Enemy>(this.EnemiesBaseStat, "hero.txt?tag=enemybasestat1");
        }
    }
    /// <summary>
    /// Prestige this game.
    /// </summary>
    public virtual void Prestige()
    {
        #region Reset All Data

        // Saving first writes the current playerData, merchantData and db.txt counters, which
        // survive the hero.txt deletion below.
        SaveGame();

        // The skill lists written here land in hero.txt, which the next line deletes.
        ResetAllSkillPoint();

        // Delete all hero
        ES2.Delete("hero.txt");
        // Reset all coin
        currentCoins = new CoinsCurrrency(0);
        // An emptied roster together with the deleted file makes GetCurrentTeam call Initdb and
        // rebuild the five default heroes.
        lastMainUpdateCost = new CoinsCurrrency(0);
        teamMember = new List<Member>();
        currentMember = new List<Member>();
        // Reset single mode salve
        this.singleModeData = new Dictionary<string, long>() {
                {"touchDmg", 1},
                {"currentStage", 0},
                {"currentWave", 1},
                {"mainUpdatePoint", 0},
                {"btnSlotCd_1", 0},
                {"max_btnSlotCd_1", 0},
                {"btnSlotCd_2", 0},
                {"max_btnSlotCd_2", 0},
                {"btnSlotCd_3", 0},
                {"max_btnSlotCd_3", 0},
                {"btnSlotCd_4", 0},
                {"max_btnSlotCd_4", 0},
                {"btnSlotCd_5", 0},
                {"max_btnSlotCd_5", 0},
                {"formTime",0},
                {"currentPartternID",0},
                {"powerBagCount",0},
                {"autoTapCount",0},
                {"airStrikeCount",0},
                {"airStrikeProjectileNumber",0},
                {"btnAirStrike",0},
                {"max_btnAirStrike",0}
            };
        // Reset Enemies Base Stat
        this.EnemiesBaseStat = new List<Enemy> {
                    new Enemy().Create(new CoinsCurrrency(20), new CoinsCurrrency(2), new CoinsCurrrency(2), new CoinsCurrrency(2), 0),
                    new Enemy().Create(new CoinsCurrrency(40), new CoinsCurrrency(6), new CoinsCurrrency(5), new CoinsCurrrency(5), 0),
                new Enemy().Create(new CoinsCurrrency(75), new CoinsCurrrency(12), new CoinsCurrrency(8), new CoinsCurrrency(8), 0),
                new Enemy().Create(new CoinsCurrrency(184), new CoinsCurrrency(24), new CoinsCurrrency(48), new CoinsCurrrency(48), 0),
                new Enemy().Create(new CoinsCurrrency(276), new CoinsCurrrency(36), new CoinsCurrrency(65), new CoinsCurrrency(65), 0)
                };
        // Load Load
        LoadSingleMode();
        // hero.txt no longer has the enemy tag, so this builds the same default list again and
        // saves it; LoadSingleMode before it likewise rebuilds the touch weapon and run defaults.
        LoadEnemyBaseStat();
        // GetCurrentTeam calls Initdb, which marks the new roster, so LoadPlayerData then applies
        // the prestige bonus to it. Both run before the weapon sync.
        GetCurrentTeam();
        LoadPlayerData();
        // Copies the freshly scaled damage to the live weapon, which keeps its old value
        // otherwise.
        touchWeapon.damage = touchWeaponData.dmg;
        // Also stores the previous scale, so a later ResetTimeScale returns to the speed the game
        // had when it prestiged.
        SetTimeScale(1.0f);
        #endregion
    }
    #endregion

    /// <summary>
    /// Calculates the spart.
    /// </summary>
    /// <returns>The spart.</returns>
    /// <param name="stage">Stage.</param>
    public static int CaculateSpart(int stage)
    {
        // Stages are counted in blocks of 30. Each full block pays 30 times its rate, with the
        // first rate at 1 and each later rate 1.5 times the one before, and the remaining stages
        // pay the newest rate. For stage 65 the loop runs twice, leaving count 2.5, 5 stages and
        // rate 2.25, so the result is 75 + 11.25 = 86.25, rounded to 86. Stage 30 gives exactly
        // 30, and stage 0 gives 0.
        int num = 0;
        List<float> listTemp;
        List<float> l = new List<float>();
        l.Add(1);
        listTemp = l;
        float count = 0;
        while (stage > 30)
        {
            stage -= 30;
            listTemp.Add((listTemp[listTemp.Count - 1] * 1.5f));
            count += (listTemp[num]);
            num++;
        }
        return Mathf.RoundToInt((count * 30) + (stage * (listTemp[listTemp.Count - 1])));
    }

    /// <summary>
    /// Format chuoi so thanh chuoi theo dang K,M,B,T
    /// </summary>
    /// <param name="num"></param>
    /// <param name="plusFormatIndex"></param>
    /// <returns></returns>
    private static string[] formated = new string[] { "", "K", "M", "B", "T","AA","BB","CC","DD","EE","FF","GG","HH","II","JJ","KK","LL","MM","NN","OO","PP","QQ","RR","SS","TT","UU","VV","WW","XX","YY","ZZ"};
    /// <summary>
    /// num must be a non-negative integer made only of digits that fits in a long; anything else
    /// makes long.Parse throw. Each pass moves three trailing digits into tail and raises the
    /// suffix index by one, so "12345" leaves num "12", tail "345" and count 1.
    /// </summary>
    public static string NumberFormat(string num, int plusFormatIndex = 0)
    {
        string numberformat = string.Empty;
        string tail = string.Empty;

        int count = 0;
        while (long.Parse(num) >= 1000)
        {
            tail = num.Substring(num.Length - 3, 3) + tail;
            num = num.Substring(0, num.Length - 3);
            count += 1;
        }

        // Below 1000 the loop never runs, so tail becomes "0", the fraction is zero and the plain
        // number is returned, as with "999".
        tail = tail == string.Empty ? "0" : tail;


        // Them mang o luon
        count += plusFormatIndex;

        // At most three leading digits remain here. The suffix index, plus plusFormatIndex, must
        // stay within 0 to 30, the bounds of formated.
        int round = int.Parse(num);
        int span = tail.Length > 3 ? 3 : tail.Length;
        float end_round = float.Parse(tail.Substring(0, span));
        end_round = end_round / 1000.0f;

        // An all-zero fraction drops the decimal part, so "1000" prints "1K" and "2000000" prints
        // "2M".
        if (end_round == 0)
        {
            return round + formated[count];
        }

        // One leading digit keeps two decimals and two digits keep one; three digits keep none.
        // Example: 0.234 becomes 23, so "1234567" prints "1.23M". The decimals are cut off, not
        // rounded, and a leading zero stays, so "1050" prints "1.05K".
        if (round < 10)
        {
            end_round = Mathf.RoundToInt(end_round * 1000f) / 10;
        }
        else if (round < 100 && round >= 10)
        {
            // With two leading digits, "12345" gives 345 / 100 = 3 in integer division, which
            // prints "12.3K".
            end_round = Mathf.RoundToInt(end_round * 1000f) / 100;
        }
        else
        {
            // "123456" prints "123K", with the fraction discarded.
            return round + formated[count];
        }

        numberformat = round + "." + end_round.ToString(round < 10 ? "00" : "0");
        return numberformat + formated[count];
    }
    /// <summary>
    /// Parses the number from format.
    /// </summary>
    /// <returns>The number from format.</returns>
    /// <param name="str">String.</param>
    public static int ParseNumberFromFormat(string str)
    {
        // Takes the first run of digits only, so "1.23M" gives 1 and "450K" gives 450; a string
        // with no digits makes int.Parse throw.
        return int.Parse(Regex.Match(str, @"\d+").Value);
    }
    /// <summary>
    /// Gets the four number.
    /// </summary>
    /// <returns>The four number.</returns>
    /// <param name="str">String.</param>
    public static float GetFourNumber(string str)
    {
        // Everything except digits and dots is stripped. With a dot, the first four characters are
        // kept, so "12.34K" gives 12.3 and "1.23M" gives 1.23; without one, the first three digits
        // are kept, so "450K" gives 450. A string with no digits leaves nothing to parse and
        // throws.
        bool containDot = str.Contains(".");

        str = System.Text.RegularExpressions.Regex.Replace(str, "[^0-9.]", string.Empty);

        float val = 0;

        if (containDot)
        {
            if (str.Length >= 4)
            {
                val = float.Parse(str.Substring(0, 4));
            }
            else
            {
                val = float.Parse(str.Substring(0, str.Length));
            }
        }
        else
        {
            if (str.Length > 3)
            {
                val = float.Parse(str.Substring(0, 3));
            }
            else
            {
                val = float.Parse(str.Substring(0, str.Length));
            }
        }

        return val;
    }
    /// <summary>
    /// Gets the currency.
    /// </summary>
    /// <returns>The currency.</returns>
    /// <param name="str">String.</param>
    public static string GetCurrency(string str)
    {
        // Keeps only uppercase letters, so "1.23M" gives "M" and "4.5AA" gives "AA"; lowercase
        // letters are dropped.
        str = System.Text.RegularExpressions.Regex.Replace(str, @"[^A-Z]+", String.Empty);
        return str;
    }

    /// <summary>
    /// Tests the decreaset coin.
    /// </summary>
    public void TestDecreasetCoin()
    {
        // Subtracts a fixed amount built from a digit string and refreshes the gold display.
        DecreaseCoin(new CoinsCurrrency("802454"));
    }

    /// <summary>
    /// Resets all data.
    /// </summary>
    public void ResetAllData()
    {
        // Rebuilds weapon and player data in memory only; nothing here saves them. Member stats
        // are recomputed from their base values instead of being scaled again, so calling this
        // twice gives the same result. Enemy coins are recomputed from their base values in the
        // same way.
        touchWeaponData = new TouchWeaponData().Create(new CoinsCurrrency(1), new CoinsCurrrency(0), 1, 0);
        playerData = new PlayerData().Create(new List<int>() { }, new List<int>() { 0, 1, 2, 3, 4 }, new List<int>() { }, 0, new List<MythicStone> { }, 5);
        foreach (Member member in teamMember)
        {
            member._attack = member._baseAttack * ((playerData.globalAttack / 100f) + 1);
            member._health = member._baseHealth * ((playerData.globalHealth / 100f) + 1);
        }
        touchWeaponData.dmg *= (100f + playerData.globalAttack) / 100f;
        touchWeapon.damage = touchWeaponData.dmg;
        foreach (Enemy enemy in EnemiesBaseStat)
        {
            enemy._coin = enemy._baseCoin * ((100 + playerData.globalGold) / 100f);
        }
    }

    public void ShareFaceBook()
    {
        // Opens a fixed web page in the device browser.
        string url = "http://peltalor.example/robot-arena/";
        Application.OpenURL(url);
    }

    public void RatingGame()
    {
        // The store page address is built from bundleName.
        string url = "https://play.google.com/store/apps/details?id=" + bundleName;
        Application.OpenURL(url);
    }

    public static string bundleName = "com.tellevel.robotarena";

    public void ViewPlayerData()
    {
        // Diagnostic only: logs the three id lists held in playerData.
        foreach (int i in playerData.unlockHeroes)
        {
            Debug.Log("Unlock hero: " + i);
        }
        foreach (int i in playerData.unlockFunction)
        {
            Debug.Log("Unlock function: " + i);
        }
        foreach (int i in playerData.rewardedQuest)
        {
            Debug.Log("Quest archive: " + i);
        }
    }

    /// <summary>
    /// Restart Game.
    /// </summary>
    public void RestartGame()
    {
        // Unlike Prestige, which deletes only hero.txt, this deletes every save file, so db.txt
        // progress and quests are lost as well.
        ES2.Delete("hero.txt");
        ES2.Delete("db.txt");
        ES2.Delete("log.txt");
        currentCoins = new CoinsCurrrency(0);
        currentPart = 0;
        currentMerchantTicket = 0;
        flyPackCount = backtimeCount = backtimeDecepticonCount = 0;
        lastMainUpdateCost = new CoinsCurrrency(0);
        teamMember = new List<Member>();
        currentMember = new List<Member>();
        // Reset single mode salve
        this.singleModeData = new Dictionary<string, long>() {
                {"touchDmg", 1},
                {"currentStage", 0},
                {"currentWave", 1},
                {"mainUpdatePoint", 0},
                {"btnSlotCd_1", 0},
                {"max_btnSlotCd_1", 0},
                {"btnSlotCd_2", 0},
                {"max_btnSlotCd_2", 0},
                {"btnSlotCd_3", 0},
                {"max_btnSlotCd_3", 0},
                {"btnSlotCd_4", 0},
                {"max_btnSlotCd_4", 0},
                {"btnSlotCd_5", 0},
                {"max_btnSlotCd_5", 0},
                {"formTime",0},
                {"currentPartternID",0},
                {"powerBagCount",0},
                {"autoTapCount",0},
                {"airStrikeCount",0},
                {"airStrikeProjectileNumber",0},
                {"btnAirStrike",0},
                {"max_btnAirStrike",0}
            };
        // Reset Enemies Base Stat
        this.EnemiesBaseStat = new List<Enemy> {
                    new Enemy().Create(new CoinsCurrrency(20), new CoinsCurrrency(2), new CoinsCurrrency(2), new CoinsCurrrency(2), 0),
                    new Enemy().Create(new CoinsCurrrency(40), new CoinsCurrrency(6), new CoinsCurrrency(5), new CoinsCurrrency(5), 0),
                new Enemy().Create(new CoinsCurrrency(75), new CoinsCurrrency(12), new CoinsCurrrency(8), new CoinsCurrrency(8), 0),
                new Enemy().Create(new CoinsCurrrency(184), new CoinsCurrrency(24), new CoinsCurrrency(48), new CoinsCurrrency(48), 0),
                new Enemy().Create(new CoinsCurrrency(276), new CoinsCurrrency(36), new CoinsCurrrency(65), new CoinsCurrrency(65), 0)
                };
        // playerData is recreated before GetCurrentTeam runs, because the default team is built
        // from its unlocked heroes.
        playerData = new PlayerData().Create(new List<int>() { }, new List<int>() { 0 }, new List<int> { }, 0, new List<MythicStone>(), 5);
        merchantData = new MerchantData().Create(0, 0, 0, 0, 0, 0);
        // Load Load
        GetCurrentTeam();
        // hero.txt and db.txt are gone, so each loader builds its defaults. LoadPlayerData
        // therefore replaces the playerData set above with its own default and applies the bonus
        // that Initdb flagged.
        LoadSingleMode();
        LoadEnemyBaseStat();
        LoadPlayerData();
        // Gems live in DBManager funds rather than in the deleted files, so they are cleared
        // separately.
        GameManager.SetFunds(gemStr, 0);
        // Reloading the scene makes scene objects start again from the reset state.
        LoadingSceneManager.LoadScene("Level");
    }
    /// <summary>
    /// Increments the player data.
    /// </summary>
    /// <returns>The player data.</returns>
    /// <param name="id">Identifier.</param>
    /// <param name="value">Value.</param>
    public static int IncrementPlayerData(string id, int value)
    {
        // These static wrappers forward to DBManager, so callers can reach funds and player data
        // without going through the singleton instance.
        return DBManager.IncrementPlayerData(id, value);
    }
    /// <summary>
    /// Increases the funds.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="value">Value.</param>
    public static void IncreaseFunds(string id, int value)
    {
        DBManager.IncreaseFunds(id, value);
    }
    /// <summary>
    /// Gets the funds.
    /// </summary>
    /// <returns>The funds.</returns>
    /// <param name="id">Identifier.</param>
    public static int GetFunds(string id)
    {
        return DBManager.GetFunds(id);
    }
    /// <summary>
    /// Sets the funds.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="amount">Amount.</param>
    public static void SetFunds(string id, int amount)
    {
        DBManager.SetFunds(id, amount);
    }
    /// <summary>
    /// Sets the player data.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="value">Value.</param>
    public static void SetPlayerData(string id, JSONData value)
    {
        DBManager.SetPlayerData(id, value);
    }
    /// <summary>
    /// Gets the player data.
    /// </summary>
    /// <returns>The player data.</returns>
    /// <param name="id">Identifier.</param>
    public static JSONNode GetPlayerData(string id)
    {
        return DBManager.GetPlayerData(id);
    }

    #region Quest
    /// <summary>
    /// Writes five default quest entries to db.txt; they survive Prestige and are removed only by
    /// RestartGame.
    /// </summary>
    public static void InitQuest()
    {
        List<QuestItem> listQuest = new List<QuestItem> {
          new QuestItem().Create("New Herobot The Prime", 2, "Quest_optimus", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock1),
          new QuestItem().Create("New Herobot Bee Bee", 9, "Quest_bumblebee", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock2),
          new QuestItem().Create("New Herobot Bulk Head", 17, "Quest_0", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock3),
          new QuestItem().Create("New Herobot Ratch", 33, "Quest_rachet", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock4),
          new QuestItem().Create("New Herobot Magnus", 42, "Quest_magnus", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock5)
        };
        ES2.Save<QuestItem>(listQuest, "db.txt?tag=quest_list");
    }
    #endregion

    public static List<QuestItem> GetQuestList()
    {
        // Creates the default quest list on first use, so the load below always finds the tag.
        if (!ES2.Exists("db.txt?tag=quest_list"))
        {
            InitQuest();
        }
        return ES2.LoadList<QuestItem>("db.txt?tag=quest_list");
    }
}
