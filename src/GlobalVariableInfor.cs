/*
 * Holds the PlayerPrefs key strings, the process-wide static flags and counters, the fixed tuning
 * values and the read-only getters that the panels share. No method here writes PlayerPrefs:
 * callers such as LotteryPanel write keys like UseLotteryCount and the debris counters directly,
 * so a key's string value must stay identical on both sides. Each getter supplies its own default
 * for a missing key. Many keys are built per day by putting GetCumulativeDays() in front of a base
 * key, so a new cumulative day reads unset keys and falls back to those defaults.
 */
using DG.Tweening;
using System;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine;
public class GlobalVariableInfor
{

    /// <summary>
    /// Key names for card counts; GetCardCountInfor reads any of them and yields 0 for a card never
    /// stored.
    /// </summary>
    public static readonly string CardsType= "CardsType";
    public static readonly string RedCard = "RedCard";
    public static readonly string BlueCard = "BlueCard";
    public static readonly string OrangeCard = "OrangeCard";
    public static readonly string GreenCard = "GreenCard";
    public static readonly string YellowCard = "YellowCard";
    public static readonly string TotalCardCount = "TotalCardCount";
    public static readonly string OldTotalCardCount= "OldTotalCardCount";
    public static int GetCardCountInfor(string infor)
    {
        return PlayerPrefs.GetInt(infor, 0);
    }

    /// <summary>
    /// Card chosen for the card canvas; LotteryPanel.InitCardCanvas sets it just before
    /// instantiating CardCanvas, and it starts as RedCard.
    /// </summary>
    public static CardPanelCtrl.E_ColorCard GetCardId = CardPanelCtrl.E_ColorCard.RedCard;
    public static bool isRandomGetBonusCard = false;
    public static readonly int RandomGetBonusCardProb = 20;

    public static int ReviveTaskCount = 0;
    public static bool isReviveTask = false;
    public static readonly string CompletedTaskNumber = "CompletedTaskNumber";
    public static readonly string CoolingTime = "CoolingTime";
    /// <summary>
    /// True for any stored count above 0; a missing key reads 0, and a negative value also gives
    /// false.
    /// </summary>
    public static bool GetCompletedTaskNumber()
    {
        int TaskNumber = PlayerPrefs.GetInt(CompletedTaskNumber, 0);
        if (TaskNumber > 0)
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    /// <summary>
    /// The default is new DateTime(), i.e. DateTime.MinValue formatted with the current culture, so
    /// a caller parsing this string must use the same culture.
    /// </summary>
    public static string GetRecordTime()
    {
        return PlayerPrefs.GetString(CoolingTime, new DateTime().ToString());
    }

    public static readonly string HasDailyCheck = "HasDailyCheck";
    /// <summary>
    /// Reads the HasDailyCheck key (the sign-in red point) that the login count and the sign-in
    /// panel write.
    /// </summary>
    public static bool GetHasDailyCheck()
    {
        // Only a stored 1 counts; 0, a missing key or any other value gives false.
        if (PlayerPrefs.GetInt(HasDailyCheck, 0) == 1) return true;
        return false;
    }

    public static readonly string UseLotteryCount = "UseLotteryCount";
    /// <summary>
    /// Total wheel uses. LotteryPanel shows 10 minus UseLotteryCount as remaining and makes a use
    /// free while more than 8 remain, i.e. the first two.
    /// </summary>
    public static readonly int LotteryTotalCount = 10;

    public static int ResetLotteryCount = 2;
    public static bool isGetResetCount = false;
    public static readonly string ResetLotteryCountKey = "ResetLotteryCountKey";

    public static int GetUseLotteryCount()
    {
        return PlayerPrefs.GetInt(UseLotteryCount, 0);
    }
    public static bool GetRedPacketByLottery = false;
    public static readonly string GetRewardOfNew = "GetRewardOfNew";
    public static bool isPlayRedPacketRain = false;
    public static int GetRedPacketCount = 0;
    public static int SelectWithdrawId = 0;
    public static float WithdrawTargetMoney = 0;
    public static readonly string FirstGameTime = "FirstGameTime";
    public static readonly float Init_PerCent = 0.27f;
    public static readonly string G_TartgetMoneyIndex = "G_TartgetMoneyIndex";
    public static readonly string P_HaveMoney = "P_HaveMoney";
    /// <summary>
    /// True once GetRewardOfNew holds 1 or more; a missing key reads 0.
    /// </summary>
    public static bool JudgeIsGetRewardOfNew()
    {
        int isGetRewardOfNew=PlayerPrefs.GetInt(GetRewardOfNew, 0);
        if (isGetRewardOfNew >= 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public static int GetResetLotteryCountOfTodays()
    {
        // Day-prefixed key: on cumulative day 3 this reads "3ResetLotteryCountKey", and on a day
        // with nothing stored it returns 2, the same starting value as ResetLotteryCount.
        return PlayerPrefs.GetInt(GetCumulativeDays() + ResetLotteryCountKey, 2);
    }
    public static string GetFirstGameTime()
    {
        return PlayerPrefs.GetString(FirstGameTime, new DateTime().ToString());
    }
    /// <summary>
    /// Generic readers for red-packet keys the caller passes in; both yield 0 when the key is
    /// absent.
    /// </summary>
    public static int GetIndexOfRedPacket(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }
    public static float GetMoneyOrPercentOfRedPacket(string key)
    {
        return PlayerPrefs.GetFloat(key, 0);
    }

    /// <summary>
    /// Per-day counters paired with stored keys that GetLTsOrSTsCount reads behind the day prefix;
    /// LTs_MaxCount and STs_MaxCount hold 2 and 5.
    /// </summary>
    public static int LTs_Count = 0;
    public static readonly string LTs_CountKey = "LTs_CountOfDays";
    public static readonly int LTs_MaxCount = 2;

    public static int STs_Count = 0;
    public static readonly string STs_CountKey = "STs_CountOfDays";
    public static readonly int STs_MaxCount = 5;

    public static int RewardCount_Toady = 0;
    public static string RewardCount_ToadyKey = "RewardCount_ToadyKey";

    /// <summary>
    /// Defaults to 1, so day numbering starts at 1 before anything is stored; the per-day reads in
    /// this class build their keys from this value.
    /// </summary>
    public static int GetCumulativeDays()
    {//获取累积天数
        return PlayerPrefs.GetInt(CumulativeDays, 1);
    }
    /// <summary>
    /// Key is the day number followed by TodayLogin, e.g. day 2 reads "2TodayLogin"; no default is
    /// passed, so a missing key reads 0 and gives false.
    /// </summary>
    public static bool GetDaysIsLogin(int days)
    {
        int isLogin = PlayerPrefs.GetInt(days + TodayLogin);
        return isLogin == 1 ? true : false;
    }

    public static readonly int MaxDaysOfCycle = 7;
    public static int Days = 1;
    public static readonly string CumulativeDays = "CumulativeDays";
    public static readonly string TodayLogin = "TodayLogin";
    public static readonly string RevivesRewardOfDays = "RevivesRewardOfDays";
    public static readonly string AleadyRevivesAwardOfDays = "AleadyRevivesAwardOfDays";
    public static bool isDailySignIn = false;
    public static int DefaultSelectDays = 1;
    /// <summary>
    /// True when today's value is 0 or absent. Here the day number goes after the base key
    /// ("RevivesRewardOfDays3" on day 3), unlike the day-prefixed keys, so the two styles cannot
    /// produce the same key.
    /// </summary>
    public static bool IsGetTodayAward()
    {
        int result = PlayerPrefs.GetInt(RevivesRewardOfDays + GetCumulativeDays(), 0);
        if (result == 0) return true;
        return false;
    }
    public static bool IsGetAwardOfAllDays(int days)
    {
        int result = PlayerPrefs.GetInt(RevivesRewardOfDays + days, 0);
        if (result == 0) return true;
        return false;

    }
    /// <summary>
    /// Only a stored 1 returns true; the key uses the same suffix style, e.g.
    /// "AleadyRevivesAwardOfDays4".
    /// </summary>
    public static bool IsAlreadyReviveAwardOfDays(int days)
    {
        int result = PlayerPrefs.GetInt(AleadyRevivesAwardOfDays+days, 0);
        if (result == 1) return true;
        else return false;
    }
    public static int CanReviveAwardCount = 0;
    public static bool isEnableReviveButton = true;
    public static int GetRewardCountOfDays()
    {
        return PlayerPrefs.GetInt(GetCumulativeDays() + RewardCount_ToadyKey, 0);
    }
    /// <summary>
    /// Expects LTs_CountKey or STs_CountKey: on day 2 with STs_CountKey this reads
    /// "2STs_CountOfDays", defaulting to 0.
    /// </summary>
    public static int GetLTsOrSTsCount(string key)
    {
        return PlayerPrefs.GetInt(GetCumulativeDays() + key, 0);
    }
    /// <summary>
    /// Seven ascending values, the same count as MaxDaysOfCycle; G_TargetMoney holds four.
    /// </summary>
    public static readonly float[] GP_UpperLimit = new float[] { 0.52f, 0.7f, 0.82f, 0.9f, 0.94f, 0.96f, 0.98f };
    public static readonly float GP_Today = 0;
    public static readonly float[] G_TargetMoney = new float[] { 50f, 100f, 200f, 300 };
    /// <summary>
    /// Random.Range with floats includes both ends. These three initializers run once when the
    /// class is first initialised, so each value stays fixed for the rest of the process and
    /// changes only on the next launch.
    /// </summary>
    public static readonly float G_Guaranteed = UnityEngine.Random.Range(0.10f, 0.20f);
    public static readonly float LP_Percent = UnityEngine.Random.Range(0.10f, 0.20f);
    public static readonly float SP_Percent = UnityEngine.Random.Range(0.05f, 0.10f);
    public static readonly string IsSendCompleteEvent = "IsSendCompleteEvent";
    /// <summary>
    /// Key is IsSendCompleteEvent followed by the id, e.g. "IsSendCompleteEvent4"; only a stored 1
    /// returns true.
    /// </summary>
    public static bool JudgeTheEventIsSend(int id)
    {
        int result = PlayerPrefs.GetInt(IsSendCompleteEvent +id, 0);
        return result == 1 ? true : false;
    }


    public static readonly string RefreshTask = "RefreshTask";
    public static readonly string CompleteNumberKey = "CompleteNumber";
    public static readonly string CompleteNumberInfor = "CompleteNumberInfor";
    public static readonly string OpenRedPacketRainNumber = "RedPacketRainNumber";
    public static readonly string OpenRedPacketRainNumberInfor = "RedPacketRainNumberInfor";
    public static bool OpenRedPackerRainFX = true;
    public static readonly string CompleteRedPacketCount = "CompleteRedPacketCount";
    public static readonly string CompleteRedPacketCountInfor = "CompleteRedPacketCountInfor";
    public static readonly string WatchVideoCount = "WatchVideoCount";
    public static readonly string WatchVideoCountInfor = "WatchVideoCountInfor";
    public static bool isTaskRevive = false;

    /// <summary>
    /// Returns text, not a bool: a missing key gives the string "false", so callers compare
    /// strings.
    /// </summary>
    public static string JudegIsCompleteTask(string key)
    {
        return PlayerPrefs.GetString(key, "false");
    }
    /// <summary>
    /// No default is passed, so a missing day-prefixed RefreshTask key reads 0 and returns true; it
    /// returns false only once a non-zero value is stored for that day.
    /// </summary>
    public static bool JudgeIsRefreshTask()
    {
        int result = PlayerPrefs.GetInt(GetCumulativeDays() + RefreshTask);
        return result == 0 ? true : false;
    }
    public static int GetCompleteNumber()
    {
        return PlayerPrefs.GetInt(CompleteNumberKey, 0);
    }
    public static int GetOpenRedPacketRainNumber()
    {
        return PlayerPrefs.GetInt(OpenRedPacketRainNumber, 0);
    }
    public static int GetCompleteRedPacketCount()
    {
        return PlayerPrefs.GetInt(CompleteRedPacketCount, 0);
    }
    public static int GetWatchVideoCount()
    {
        return PlayerPrefs.GetInt(WatchVideoCount, 0);
    }

    public static readonly string RefreshIncomeInfor = "RefreshIncomeInfor";
    public static double YesterdayIncomeByAd = 0;
    public static readonly string YesterdayIncomeAdKey = "YesterdayIncomeByAd";
    public static double HistoryIncomeByAd = 0;
    public static readonly string HistoryIncomeKey = "HistoryIncomeByAd";


    public static readonly string YesterdayIncomeByBonusKey = "YesterdayIncomeByBonus";
    public static double YesterdayIncomeByBonus = 0;
    public static int TotalCountByBonus = 0;
    public static int TodayInitByBonus = 0;
    public static int TodayInitForWaitByBonus = 0;
    public static readonly string TotalCountByBonusKey = "TotalCountByBonus";
    public static readonly string TodayInitByBonusKey = "TodayInitByBonus";
    public static readonly string TodayInitForWaitByBonusKey = "TodayInitForWaitByBonus";

    public static readonly string PrizeWinnerName = "PrizeWinnerName";
    public static readonly string PrizewinnersSpriteId= "PrizewinnersSpriteIdkey";
    public static readonly string PrizewinnersNameId = "PrizewinnersSpriteId";
    public static bool isWin = false;
    public static readonly string RefreshBonusInfor = "RefreshBonusInfor";
    /// <summary>
    /// A default of -1 separates an unstored slot from a stored id of 0. The sprite prefix is
    /// "PrizewinnersSpriteIdkey" and the name prefix is "PrizewinnersSpriteId", so the field names
    /// and their values cross over, but the two key families stay distinct.
    /// </summary>
    public static int GetPrizeWinnerSpriteId(int spriteId)
    {
        return PlayerPrefs.GetInt(PrizewinnersSpriteId+spriteId, -1);
    }
    public static int GetPrizeWinnerNameId(int nameId)
    {
        return PlayerPrefs.GetInt(PrizewinnersNameId + nameId, -1);
    }
    /// <summary>
    /// Day-prefixed like JudgeIsRefreshTask: true while today's key is 0 or absent.
    /// </summary>
    public static bool JudgeIsRefreshBonusInfor()
    {
        int result = PlayerPrefs.GetInt(GetCumulativeDays() + RefreshBonusInfor, 0);
        return result == 0 ? true : false;
    }
    public static float GetIncomeOrBonus(string key)
    {
        return PlayerPrefs.GetFloat(key, 0);
    }
    /// <summary>
    /// Keys on the static Days field, not GetCumulativeDays(), so the result depends on whatever
    /// Days holds at call time (1 until something assigns it).
    /// </summary>
    public static bool GetIsRefreshIncomeInfor()
    {
        int result = PlayerPrefs.GetInt(Days+ RefreshIncomeInfor, 0);
        return result == 0 ? true : false;
    }
    public static int GetCountByBonus(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>
    /// Debris counters: LotteryPanel.OnSpinComplete adds to them, and LotteryItemCtrl shows them
    /// against their targets and deletes OneHundredDebris when that row reaches 15.
    /// </summary>
    public static readonly string OneHundredDebris = "OneHundredDebris";
    public static readonly string iPhoneDebris = "iPhoneDebris";
    public static readonly string HonourDebris = "HonourDebris";
    public static readonly string AirPodsDebris = "AirPodsDebris";
    public static readonly string TwoHundredDebris = "TwoHundredDebris";
    public static readonly string JingDongCardDebris = "JingDongCardDebris";
    /// <summary>
    /// Each debris getter reads its own key and returns 0 until a spin has stored something for it.
    /// </summary>
    public static int GetOneHundredDebrisNumber()
    {
        return PlayerPrefs.GetInt(OneHundredDebris, 0);
    }
    public static int GetiPhoneDebrisNumber()
    {
        return PlayerPrefs.GetInt(iPhoneDebris, 0);
    }
    public static int GetHonourDebrisNumber()
    {
        return PlayerPrefs.GetInt(HonourDebris, 0);
    }
    public static int GetAirPodsDebrisNumber()
    {
        return PlayerPrefs.GetInt(AirPodsDebris, 0);
    }
    public static int GetTwoHundredDebrisNumber()
    {
        return PlayerPrefs.GetInt(TwoHundredDebris, 0);
    }
    public static int GetJingDongCardDebrisNumber()
    {
        return PlayerPrefs.GetInt(JingDongCardDebris, 0);
    }
}
