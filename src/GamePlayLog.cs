/*
 * Keeps a session log of stage starts and fly-pack coin payouts, shows each entry as a Text item
 * under logHolder and saves the log with ES2 on quit. Start restores the saved entries and the
 * fly-pack coin total, replays the entries into the UI, adds a session line and a stage line, and
 * subscribes to the fight manager's StageOnInit event. LogFlyCoins adds the current fly-pack coin
 * to the running total, which OnApplicationQuit saves together with the log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using Combo;

public class GamePlayLog : Singleton<GamePlayLog>
{

    public GameObject logHolder;
    public Text logItem;
    /// <summary>
    /// Reset to zero in Start and only printed in log lines after that.
    /// </summary>
    public CoinsCurrrency maxCoinEarned;

    protected FightManager _fightManager;
    protected CoinsCurrrency maxCoinFlyPack;
    /// <summary>
    /// Fly-pack count at session start; LogFlyCoins subtracts it to show this session's count.
    /// </summary>
    protected int lastFlyCount;
    protected List<string> log = new List<string>();

    private void Start()
    {
        this.lastFlyCount =     PersistentSingleton<GameManager>.Instance.flyPackCount;

        // Entries from earlier sessions are reloaded, so the saved list grows across sessions.
        if (ES2.Exists("log.txt?tag=gameplaylog"))
        {
            this.log = ES2.LoadList<string>("log.txt?tag=gameplaylog");
        }
        this.maxCoinEarned = new CoinsCurrrency(0);

        if (ES2.Exists("log.txt?tag=maxCoinFlyPack"))
        {
            this.maxCoinFlyPack = ES2.Load<CoinsCurrrency>("log.txt?tag=maxCoinFlyPack");
        }
        else
        {
            this.maxCoinFlyPack = new CoinsCurrrency(0);
        }

        // FightManager must be on the same GameObject.
        this._fightManager = GetComponent<FightManager>();
        _fightManager.StageOnInit += LogOnStageInit;
        // Replays only the restored entries; the two lines below are added to both the list and
        // the UI.
        foreach (string each in log)
        {
            AddLog(each);
        }

        string str = "*** Start Session At: " + DateTime.Now.ToString() + " ***";

        log.Add(str);
        AddLog(str);

        str = "=LogOnStageInit: Stage: " + _fightManager.currentStage + " | MaxCoin: " + maxCoinEarned.GetFormatted()
        + " | Time: " + System.DateTime.Now.ToString() + " | FlyCoin: " + maxCoinFlyPack.GetFormatted();
        log.Add(str);
        AddLog(str);

    }

    private void OnApplicationQuit()
    {
        // Time.time rounded to whole seconds, so 3725 prints as 01 : 02 : 05.
        string str = "*** End Session After: " + ConvertSecondToTime(Mathf.RoundToInt(Time.time)) + " ***";
        log.Add(str);
        ES2.Save<string>(log, "log.txt?tag=gameplaylog");
        ES2.Save<CoinsCurrrency>(maxCoinFlyPack, "log.txt?tag=maxCoinFlyPack");
    }

    protected void LogOnStageInit()
    {
        string str = "=StageInit: Stage: " + _fightManager.currentStage + " | MaxCoin: " + maxCoinEarned.GetFormatted()
        + " | Time: " + System.DateTime.Now.ToString() + " | FlyCoin: " + maxCoinFlyPack.GetFormatted() ;
        log.Add(str);
        AddLog(str);
    }

    public virtual void LogFlyCoins()
    {
        CoinsCurrrency flyCoin = _fightManager.flyPack.coin;

        string str = "FlyCount: " + (PersistentSingleton<GameManager>.Instance.flyPackCount - lastFlyCount)
            + " | amount: " + flyCoin.GetFormatted();
        maxCoinFlyPack += flyCoin;
        log.Add(str);
        AddLog(str);

    }

    protected void AddLog(string str)
    {
        Text newLog = Instantiate(logItem, logHolder.transform);
        newLog.text = str;
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds by integer division and pads values below 10
    /// with a zero. Hours above 99 print in full, so 360000 gives 100 : 00 : 00.
    /// </summary>
    public string ConvertSecondToTime(int second)
    {
        int hour = second / 3600;
        int temp = second % 3600;
        int minute = temp / 60;
        int second1 = temp % 60;

        string strhour = "00";
        string strmin = "00";
        string strsec = "00";
        if (hour < 10)
        {
            strhour = "0" + hour;
        }
        else
        {
            strhour = hour.ToString();
        }

        if (minute < 10)
        {
            strmin = "0" + minute;
        }
        else
        {
            strmin = minute.ToString();
        }

        if (second1 < 10)
        {
            strsec = "0" + second1;
        }
        else
        {
            strsec = second1.ToString();
        }


        return strhour + " : " + strmin + " : " + strsec;
    }

}
