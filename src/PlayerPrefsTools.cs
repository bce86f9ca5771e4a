/*
 * Keeps the game's persistent settings and progress in Unity PlayerPrefs: the sound and music
 * switches, the cab and steering side, three daily task slots, first-launch flags, money and
 * tickets, the novice guide step, per-day ad counters and two feature flags. Each value is stored
 * as an int, with 1 or 0 standing for a bool. Every getter reads PlayerPrefs directly rather than
 * a cached copy. Most setters call PlayerPrefs.Save right away. Several setters also mirror the
 * value into GameConfig static fields or raise a static event so other code can react.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsTools
{
    public delegate void OnChangeSoundSwitchEventHandle();
    /// <summary>
    /// Raised by SetSoundSwitch after the new value has been written, so handlers that read
    /// SoundSwitchIsOn already see it.
    /// </summary>
    public static event OnChangeSoundSwitchEventHandle ChangeSoundSwitchEvent;

    public delegate void OnChangeMusicSwitchEventHandle();
    public static event OnChangeMusicSwitchEventHandle ChangeMusicSwitchEvent;

    private static Dictionary<string, int> er = null;

    public static bool SoundSwitchIsOn
    {
        get
        {
            // The default of 1 means sound counts as on until SetSoundSwitch(false) is first
            // called.
            if (PlayerPrefs.GetInt("SoundSwitch", 1) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static bool MusicSwitchIsOn
    {
        get
        {
            // As with sound, a missing key reads as on.
            if (PlayerPrefs.GetInt("MusicSwitch", 1) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static void SetSoundSwitch(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefs.SetInt("SoundSwitch", 1);
        }
        else
        {
            PlayerPrefs.SetInt("SoundSwitch", 0);
        }

        if (ChangeSoundSwitchEvent != null)
        {
            ChangeSoundSwitchEvent();
        }

        PlayerPrefs.Save();
    }

    public static void SetMusicSwitch(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefs.SetInt("MusicSwitch", 1);
        }
        else
        {
            PlayerPrefs.SetInt("MusicSwitch", 0);
        }

        // The event fires before Save, but PlayerPrefs.GetInt already returns the value set just
        // above, so handlers see the new state.
        if (ChangeMusicSwitchEvent != null)
        {
            ChangeMusicSwitchEvent();
        }

        PlayerPrefs.Save();
    }

    public static bool CabLeftOrRight(bool isSet, bool isLeft = true)
    {
        // A combined setter and getter. With isSet true it stores isLeft as 1 or 0, saves and
        // returns isLeft. With isSet false it reads the key, and an unset key gives 0, so false.
        // For example, CabLeftOrRight(true, false) stores 0 and returns false, and a later
        // CabLeftOrRight(false) also returns false.
        if (isSet)
        {
            if (isLeft)
            {
                PlayerPrefs.SetInt("CabLeftOrRight", 1);
                PlayerPrefs.Save();
                return true;
            }
            else
            {
                PlayerPrefs.SetInt("CabLeftOrRight", 0);
                PlayerPrefs.Save();
                return false;
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("CabLeftOrRight", 0) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static bool SteerLeftOrRight(bool isSet, bool isLeft = true)
    {
        // Same pattern as CabLeftOrRight with its own key. Because isLeft defaults to true,
        // SteerLeftOrRight(true) stores 1.
        if (isSet)
        {
            if (isLeft)
            {
                PlayerPrefs.SetInt("SteerLeftOrRight", 1);
                PlayerPrefs.Save();
                return true;
            }
            else
            {
                PlayerPrefs.SetInt("SteerLeftOrRight", 0);
                PlayerPrefs.Save();
                return false;
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("SteerLeftOrRight", 0) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }

    /// <summary>
    /// 初始化每日任务次数
    /// </summary>
    public static void InitDailyTask()
    {
        // Resets all three slots at once: counts, task IDs and award-claimed flags all go to 0.
        // Slots are numbered 1 to 3 in every related method.
        PlayerPrefs.SetInt("DailyTaskCount1", 0);
        PlayerPrefs.SetInt("DailyTaskCount2", 0);
        PlayerPrefs.SetInt("DailyTaskCount3", 0);

        PlayerPrefs.SetInt("DailyTaskID1", 0);
        PlayerPrefs.SetInt("DailyTaskID2", 0);
        PlayerPrefs.SetInt("DailyTaskID3", 0);

        PlayerPrefs.SetInt("DailyTaskGetAward1", 0);
        PlayerPrefs.SetInt("DailyTaskGetAward2", 0);
        PlayerPrefs.SetInt("DailyTaskGetAward3", 0);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// 设置每日任务次数
    /// </summary>
    /// <param name="daily">第几个每日任务 1 代表第一个</param>
    /// <param name="count">任务次数</param>
    public static int DailyTaskCount(bool isSet, int daily, int count = 0)
    {
        int dailyCount = 0;
        // With isSet true, count is added to the stored total, so a negative count lowers it, and
        // the sum is written and returned; a stored 2 with count 3 gives 5. A daily outside 1 to 3
        // matches no case, so nothing is written, Save still runs and 0 is returned.
        if (isSet)
        {
            switch (daily)
            {
                case 1:
                    dailyCount = PlayerPrefs.GetInt("DailyTaskCount1", 0);

                    dailyCount = dailyCount + count;

                    PlayerPrefs.SetInt("DailyTaskCount1", dailyCount);
                    break;
                case 2:
                    dailyCount = PlayerPrefs.GetInt("DailyTaskCount2", 0);

                    dailyCount = dailyCount + count;

                    PlayerPrefs.SetInt("DailyTaskCount2", dailyCount);
                    break;
                case 3:
                    dailyCount = PlayerPrefs.GetInt("DailyTaskCount3", 0);

                    dailyCount = dailyCount + count;

                    PlayerPrefs.SetInt("DailyTaskCount3", dailyCount);
                    break;
            }

            PlayerPrefs.Save();

            return dailyCount;
        }
        else
        {
            // The read path returns the stored total. It returns 0 when the key is unset or daily
            // is out of range.
            switch (daily)
            {
                case 1:
                    dailyCount = PlayerPrefs.GetInt("DailyTaskCount1", 0);
                    break;
                case 2:
                    dailyCount = PlayerPrefs.GetInt("DailyTaskCount2", 0);
                    break;
                case 3:
                    dailyCount = PlayerPrefs.GetInt("DailyTaskCount3", 0);
                    break;
            }

            return dailyCount;
        }

    }

    public static void SetDailyTaskID(int[] taskID)
    {
        // taskID needs at least three elements, with indexes 0 to 2 going to slots 1 to 3. A
        // shorter array throws at the first missing index, after the earlier slots are set but
        // before Save.
        PlayerPrefs.SetInt("DailyTaskID1", taskID[0]);
        PlayerPrefs.SetInt("DailyTaskID2", taskID[1]);
        PlayerPrefs.SetInt("DailyTaskID3", taskID[2]);
        PlayerPrefs.Save();
    }

    public static int GetDailyTaskID(int index)
    {
        // index is 1-based. Out-of-range indexes return -1, which differs from 0, the value that
        // an unset or freshly reset slot returns.
        switch (index)
        {
            case 1:
                return PlayerPrefs.GetInt("DailyTaskID1", 0);
            case 2:
                return PlayerPrefs.GetInt("DailyTaskID2", 0);
            case 3:
                return PlayerPrefs.GetInt("DailyTaskID3", 0);
            default:
                {
                    return -1;
                }

        }
    }

    public static void SetTaskGetAward(int taskIndex)
    {
        // An index outside 1 to 3 writes nothing, but Save still runs.
        switch (taskIndex)
        {
            case 1:
                PlayerPrefs.SetInt("DailyTaskGetAward1", 1);
                break;
            case 2:
                PlayerPrefs.SetInt("DailyTaskGetAward2", 1);
                break;
            case 3:
                PlayerPrefs.SetInt("DailyTaskGetAward3", 1);
                break;
        }
        PlayerPrefs.Save();
    }

    public static bool GetTaskGetAward(int taskIndex)
    {
        int getAward = 0;
        switch (taskIndex)
        {
            case 1:
                getAward = PlayerPrefs.GetInt("DailyTaskGetAward1", 0);
                break;
            case 2:
                getAward = PlayerPrefs.GetInt("DailyTaskGetAward2", 0);
                break;
            case 3:
                getAward = PlayerPrefs.GetInt("DailyTaskGetAward3", 0);
                break;
        }
        // Any nonzero stored value counts as claimed. An out-of-range index leaves getAward at 0
        // and so returns false.
        if (getAward == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public static bool IsFirstIn
    {
        get
        {
            // Reads as true until SetIsFirstIn(false) stores 0.
            if (PlayerPrefs.GetInt("IsFirstIn", 1) == 1)
            {
                return true;
            }
            return false;
        }
    }

    public static void SetIsFirstIn(bool isFirstIn)
    {
        if (isFirstIn)
        {
            PlayerPrefs.SetInt("IsFirstIn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsFirstIn", 0);
        }

        PlayerPrefs.Save();
    }

    /// <summary> 今天是否是第一次打开游戏 </summary>
    public static bool IsFirstInToday
    {
        get
        {
            // A missing key reads as true, the same as a stored 1.
            return PlayerPrefs.GetInt("IsFirstInToday", 1) == 1;
        }
        set
        {
            // The setter writes the key and also copies the value into GameConfig.IsFirstInToday
            // so the two stay in step.
            var b = value;
            PlayerPrefs.SetInt("IsFirstInToday", b ? 1 : 0);
            GameConfig.IsFirstInToday = b;
        }
    }

    public static event System.Action OnMoneyChangeEvent;
    public static event System.Action OnTicketChangeEvent;

    public static bool MoneyPlusOrMinus(int count)
    {
        // A positive count adds money and a negative count spends it.
        int money = PlayerPrefs.GetInt("Money", 0);

        money += count;

        // The change is rejected when the balance would go below zero. For example, 50 plus -80
        // gives -30, so the method returns false, the stored 50 is untouched and no event fires.
        if (money < 0)
        {
            return false;
        }

        PlayerPrefs.SetInt("Money", money);

        PlayerPrefs.Save();

        // The event is raised only after the new balance is written and saved, so listeners that
        // read Money get the updated value.
        if (OnMoneyChangeEvent != null)
        {
            OnMoneyChangeEvent();
        }

        return true;
    }

    public static int Money
    {
        get
        {
            return PlayerPrefs.GetInt("Money", 0);
        }
    }

    public static bool TicketPlusOrMinus(int count)
    {
        // Follows the same rules as MoneyPlusOrMinus: no change is made and no event fires if the
        // result would be negative.
        int ticket = PlayerPrefs.GetInt("Ticket", 0);

        ticket += count;

        if (ticket < 0)
        {
            return false;
        }

        PlayerPrefs.SetInt("Ticket", ticket);

        PlayerPrefs.Save();

        if (OnTicketChangeEvent != null)
        {
            OnTicketChangeEvent();
        }

        return true;
    }

    public static int Ticket
    {
        get
        {
            return PlayerPrefs.GetInt("Ticket", 0);
        }
    }

    public static NoviceGuideType GuideStep
    {
        get
        {
            // The stored int is turned into a string and passed to UtilsTools.ReturnEnumType. An
            // unset key yields "0".
            return UtilsTools.ReturnEnumType<NoviceGuideType>(PlayerPrefs.GetInt("GuideStep", 0).ToString());
        }
    }

    public static void SetIsCompleteGuide(NoviceGuideType guideType)
    {
        // Stored as the enum's int value, which GuideStep reads back.
        PlayerPrefs.SetInt("GuideStep", (int)guideType);
        PlayerPrefs.Save();
    }

    public static bool IsFirstShowOffRoad
    {
        get
        {
            // The stored value is inverted: 0 or a missing key means the off-road mode should
            // still be shown. SetIsFirstShowOffRoad(false) stores 1 so this getter then returns
            // false.
            if (PlayerPrefs.GetInt("IsFirstUnlockOffRoadMode", 0) == 0)
            {
                return true;
            }
            return false;
        }
    }

    public static void SetIsFirstShowOffRoad(bool state)
    {
        if (state)
        {
            PlayerPrefs.SetInt("IsFirstUnlockOffRoadMode", 0);
        }
        else
        {
            PlayerPrefs.SetInt("IsFirstUnlockOffRoadMode", 1);
        }
    }

    /// <summary>
    /// 存当天看广告的次数
    /// </summary>
    public static int TimesFailRestart
    {
        get
        {
            // This getter and the Times* getters below read the counters that AddAdTimes
            // increments and RefreshAdTimes sets to zero.
            int times = PlayerPrefs.GetInt("TimesFailRestart", 0);
            return times;
        }
    }

    public static int TimesFreeMoney
    {
        get
        {
            int times = PlayerPrefs.GetInt("TimesFreeMoney", 0);
            return times;
        }
    }

    public static int TimesFreeTicket
    {
        get
        {
            int times = PlayerPrefs.GetInt("TimesFreeTicket", 0);
            return times;
        }
    }

    public static int TimesFreeEnergy
    {
        get
        {
            int times = PlayerPrefs.GetInt("TimesFreeEnergy", 0);
            return times;
        }
    }

    public static int TimesFreeMoneyAndTicket
    {
        get
        {
            int times = PlayerPrefs.GetInt("TimesFreeMoneyAndTicket", 0);
            return times;
        }
    }

    public static int TimesFreeResurrection
    {
        get
        {
            // GetInt without a default argument returns 0 for a missing key, the same result as
            // the getters above.
            int times = PlayerPrefs.GetInt("TimesFreeResurrection");
            return times;
        }
    }

    public static int TimesExtraTime
    {
        get
        {
            int times = PlayerPrefs.GetInt("TimesExtraTime");
            return times;
        }
    }

    /// <summary>
    /// Clears the GameConfig counters and the stored Times* keys that AddAdTimes counts on from.
    /// Also marks today as the first launch.
    /// </summary>
    public static void RefreshAdTimes()
    {
        // Zeroes the GameConfig copies and the stored keys together so they agree. Setting
        // IsFirstInToday through its property also updates GameConfig.IsFirstInToday.
        GameConfig.Times_FailRestart = 0;
        GameConfig.Times_FreeMoney = 0;
        GameConfig.Times_FreeTicket = 0;
        GameConfig.Times_FreeEnergy = 0;
        GameConfig.Times_FreeMoneyAndTicket = 0;
        GameConfig.Times_FreeResurrection = 0;
        GameConfig.Times_FreeExtraTime = 0;
        PlayerPrefs.SetInt("TimesFailRestart", 0);
        PlayerPrefs.SetInt("TimesFreeMoney", 0);
        PlayerPrefs.SetInt("TimesFreeTicket", 0);
        PlayerPrefs.SetInt("TimesFreeEnergy", 0);
        PlayerPrefs.SetInt("TimesFreeMoneyAndTicket", 0);
        PlayerPrefs.SetInt("TimesFreeResurrection", 0);
        PlayerPrefs.SetInt("TimesExtraTime", 0);
        IsFirstInToday = true;
    }

    public static void AddAdTimes(string name)
    {
        // name is used directly as the PlayerPrefs key. Because of the pre-increment, a stored 2
        // is written back as 3 and 3 is mirrored into GameConfig. A name not listed in the switch
        // is still counted in PlayerPrefs but is not mirrored anywhere.
        int times = PlayerPrefs.GetInt(name, 0);
        PlayerPrefs.SetInt(name, ++times);
        switch (name)
        {
            case "TimesFailRestart":
                GameConfig.Times_FailRestart = times;
                break;
            case "TimesFreeMoney":
                GameConfig.Times_FreeMoney = times;
                break;
            case "TimesFreeTicket":
                GameConfig.Times_FreeTicket = times;
                break;
            case "TimesFreeEnergy":
                GameConfig.Times_FreeEnergy = times;
                break;
            case "TimesFreeMoneyAndTicket":
                GameConfig.Times_FreeMoneyAndTicket = times;
                break;
            case "TimesFreeResurrection":
                GameConfig.Times_FreeResurrection = times;
                break;
            case "TimesExtraTime":
                GameConfig.Times_FreeExtraTime = times;
                break;
        }
    }

    /// <summary>
    /// 下一关之前是否弹出插屏广告
    /// </summary>
    public static bool IsShowNextLevelAd
    {
        get
        {
            // A missing key reads as false.
            if (PlayerPrefs.GetInt("IsShowNextLevelAd", 0) == 1)
            {
                return true;
            }
            return false;

        }
        set
        {
            var b = value;

            if (b)
            {
                PlayerPrefs.SetInt("IsShowNextLevelAd", 1);
            }
            else
            {
                PlayerPrefs.SetInt("IsShowNextLevelAd", 0);
            }

            GameConfig.IsShowNextLevelAd = b;

            // Only the true case calls the ad manager. Setting false does not undo an earlier
            // SetHomeInterstitial(true).
            if (b)
            {
                AlneNorAdManager.Instance.SetHomeInterstitial(true);
            }
        }
    }

    public static bool IsOpenSignIn
    {
        get
        {
            // A missing key reads as false. The setter below also copies the value into
            // GameConfig.IsOpenSignIn.
            if (PlayerPrefs.GetInt("IsOpenSignIn", 0) == 1)
            {
                return true;
            }

            return false;
        }
        set
        {
            var b = value;

            if (b)
            {
                PlayerPrefs.SetInt("IsOpenSignIn", 1);
            }
            else
            {
                PlayerPrefs.SetInt("IsOpenSignIn", 0);
            }

            GameConfig.IsOpenSignIn = b;
        }
    }
}
