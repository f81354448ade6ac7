/*
 * Holds the saved player state and the rules for changing it. Init loads the "GameData" JSON into
 * a PlayerDataParam tree or starts a new one, then grants the starting dinosaur, seeds upgrade
 * levels and may unlock every dinosaur; SaveData writes the whole tree back as JSON. The other
 * members each read or change one section of that tree: coins (with a change event), unlocked
 * dinosaurs and score scale, per-day counters that reset on a new calendar day, missions, upgrade
 * levels, draw awards and finished guides. These members change the tree in memory, and SaveData
 * is what writes it out.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

public class PlayerData : IJsonData<PlayerData>
{
    /// <summary>
    /// Root of all saved state; null until Init runs, and every other member reads through it.
    /// </summary>
    public PlayerDataParam playerData;

    /// <summary>
    /// Raised by the Coin setter with the new total.
    /// </summary>
    public Action<int> CoinChange;
    public override void Init()
    {
        // An empty result means no save exists, so a default tree is built instead.
        string dataJson = InitData("GameData", true, true);
        if(!String.IsNullOrEmpty(dataJson))
        {
            playerData = JsonConvert.DeserializeObject<PlayerDataParam>(dataJson);
        }
        else
        {
            playerData = new PlayerDataParam();
        }

        // A player with no unlocked dinosaurs gets id 11 as both the unlocked and the real
        // dinosaur; 11 is also what the dinasourId getter returns when unset.
        if(playerData.playerInfo.unLockDinasours.Count <1)
        {
            UnLockDinosaur(11);
            SingletonBase<PlayerData>.Instance.playerData.playerInfo.realDinasourId = 11;
        }
        
        // Runs only after playerData is set, because it fills and resets fields inside it.
        InitIntensifyData();

        // When the build flag is set, every id listed in SelfAnimalData is unlocked;
        // UnLockDinosaur skips ids already held.
        if ( BuildSetting.Instance.IsUnDinosaur)
        {
            List<string >idList = SingletonBase<SelfAnimalData>.Instance.GetIDList();
            for ( int i = 0; i < idList.Count; ++i)
            {
                UnLockDinosaur(int.Parse(idList[i]));
            }
        }

    }

    public void SaveData()
    {
        // Json.NET writes public fields and properties, so the encrypted values in PlayerInfoParam
        // go out through their decrypting getters and come back through their encrypting setters
        // on load.
        SaveData(JsonConvert.SerializeObject(playerData));
    }

    public int Coin
    {
        get { return playerData.playerInfo.coin; }
        // Writing playerInfo.coin directly skips this event; going through Coin, as GiveInitCoin
        // does, notifies listeners.
        set
        {
            playerData.playerInfo.coin = value;
            if (CoinChange != null)
            {
                CoinChange(value);
            }
        }
    }

    /// <summary>
    /// Adds an id only once and sets scoreScale to the unlocked count, so unlocking a second
    /// dinosaur makes it 2; the live CharacterMgr, when present, gets the same value.
    /// </summary>
    public void UnLockDinosaur(int id)
    {
        if (!playerData.playerInfo.unLockDinasours.Contains(id))
        {
            playerData.playerInfo.unLockDinasours.Add(id);
            if (CharacterMgr.Instance != null)
            {
                CharacterMgr.Instance.ScoreScale = GetUnLockCount();
            }
            playerData.playerInfo.scoreScale = GetUnLockCount();
        }
    }

    public bool IsDinosaurUnLock(int id)
    {
        return playerData.playerInfo.unLockDinasours.Contains(id);
    }

    public int GetUnLockCount()
    {
        return playerData.playerInfo.unLockDinasours.Count;
    }

    /// <summary>
    /// Grants the starting coins at most once per save, guarded by isGiveInitCoin; later calls only
    /// log.
    /// </summary>
    public void GiveInitCoin(int Count)
    {
        if (playerData.playerInfo.isGiveInitCoin == false)
        {
            Debug.Log("GiveInitCoin " + Count);
            playerData.playerInfo.isGiveInitCoin = true;
            Coin += Count;
        }
        else
        {
            Debug.Log("allready GiveInitCoin ");
        }
    }

    public void ClearNoAdPlay()
    {
        playerData.playerInfo.noAdPlay = 0;
    }

    /// <summary>
    /// Ids never recorded return 0.
    /// </summary>
    public int GetDinosaurAdCount(int id)
    {
        int count;
        if( playerData.playerInfo.dinosaurAdCount.TryGetValue(id,out count))
        {
            return count;
        }

        return 0;
    }

    /// <summary>
    /// The first call for an id stores 1; each later call adds 1.
    /// </summary>
    public void AddDinosaurAdCount(int id)
    {
        int count;
        if( playerData.playerInfo.dinosaurAdCount.TryGetValue(id,out count))
        {
            count++;
            playerData.playerInfo.dinosaurAdCount[id] = count;
        }
        else
        {
            playerData.playerInfo.dinosaurAdCount.Add(id,1);
        }
    }


    /// <summary>
    /// Counts ad views toward unlocking a rarity area, starting at 1 on the first call.
    /// </summary>
    public void AddDinosaurAreaUnlockADCount(RareType rareType)
    {
        int count = 0;
        if (playerData.playerInfo.dinosaurArea.TryGetValue(rareType, out count))
        {
            playerData.playerInfo.dinosaurArea[rareType] = count + 1;
        }
        else
        {
            playerData.playerInfo.dinosaurArea.Add(rareType, 1);
        }
    }

    public int GetDinosaurAreaUnlockADCount(RareType rareType)
    {
        int count = 0;
        playerData.playerInfo.dinosaurArea.TryGetValue(rareType, out count);
        return count;
    }

    /// <summary>
    /// An area counts as unlocked once its count reaches BuildSetting.DinosaurAreaUnlockADCount;
    /// with a limit of 3, the third call to AddDinosaurAreaUnlockADCount unlocks it. A rarity never
    /// recorded stays locked.
    /// </summary>
    public bool IsDinosaurAreaUnlock(RareType rareType)
    {
        int count = 0;
        if( playerData.playerInfo.dinosaurArea.TryGetValue(rareType,out count))
        {
            if(count >= BuildSetting.Instance.DinosaurAreaUnlockADCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }


    public int SignInDailyIndex
    {
        get { return playerData.signInParam.dailySignIndex; }
        set { playerData.signInParam.dailySignIndex = value; }
    }

    public string SignInDailyLastDate
    {
        get { return playerData.signInParam.lastDailySignDate; }
        set { playerData.signInParam.lastDailySignDate = value; }
    }


    /// <summary>
    /// Reading also resets: if the stored timestamp falls on a different day than now, the count is
    /// zeroed and the timestamp set to now before 0 is returned. GetTryDinosaurCount follows the
    /// same rule for its own two fields.
    /// </summary>
    public int GetCoinGiftCount()
    {
        PlayerInfoParam infoParams = playerData.playerInfo;

        DateTime lastDateTime = Util.TimeStamp2DateTime(infoParams.coinGiftTimeStamp);
        DateTime curDateTime = DateTime.Now;

        if( Util.IsSameDay(curDateTime,lastDateTime))
        {
            return infoParams.coinGiftCount;
        }
        else
        {
            infoParams.coinGiftCount = 0;
            infoParams.coinGiftTimeStamp = Util.DateTime2TimeStamp(curDateTime);

            return infoParams.coinGiftCount;
        }
    }

    /// <summary>
    /// Stamps the time as now, so the incremented count belongs to today.
    /// </summary>
    public void AddCoinGiftCount()
    {
        PlayerInfoParam infoParams = playerData.playerInfo;
        infoParams.coinGiftCount++;

        infoParams.coinGiftTimeStamp = Util.DateTime2TimeStamp(DateTime.Now);
    }

    /// <summary>
    /// True once today's count has reached BuildSetting.coinGiftDailyLimit; a new day reads as 0
    /// through GetCoinGiftCount.
    /// </summary>
    public bool GetCoinGiftLimit()
    {
        return GetCoinGiftCount() >= BuildSetting.Instance.coinGiftDailyLimit;
    }

    public int GetTryDinosaurCount()
    {
        PlayerInfoParam infoParams = playerData.playerInfo;

        DateTime lastDateTime = Util.TimeStamp2DateTime(infoParams.tryDinosaurTimestamp);
        DateTime curDateTime = DateTime.Now;

        if (Util.IsSameDay(curDateTime, lastDateTime))
        {
            return infoParams.tryDinosaurCount;
        }
        else
        {
            infoParams.tryDinosaurCount = 0;
            infoParams.tryDinosaurTimestamp = Util.DateTime2TimeStamp(curDateTime);

            return infoParams.tryDinosaurCount;
        }
    }

    public void AddTryDinosaurCount()
    {
        PlayerInfoParam infoParams = playerData.playerInfo;
        infoParams.tryDinosaurCount++;
        infoParams.tryDinosaurTimestamp = Util.DateTime2TimeStamp(DateTime.Now);
    }

    public bool GetTryDinosaurLimit()
    {
        return GetTryDinosaurCount() >= BuildSetting.Instance.tryDinosaurDailyLimit;
    }

    public MissionParam GetMissionData()
    {
        return playerData.missionData;
    }

    /// <summary>
    /// Linear search by mission id; returns null when no entry matches.
    /// </summary>
    public MissionItemInfoParam GetMissionItemInfo(int missionId)
    {
        List<MissionItemInfoParam> list = playerData.missionData.misisonList;
        for( int i=0; i < list.Count; ++i)
        {
            if( list[i].id == missionId )
            {
                return list[i];
            }
        }
        return null;
    }


    /// <summary>
    /// A save with no upgrade levels gets three entries at level 1, one per upgrade type. The
    /// strength-ad play count is zeroed when its timestamp is from another day.
    /// </summary>
    private void InitIntensifyData()
    {
        IntensifyParam intensifyParam = playerData.intensifyData;
        if( intensifyParam.levelList.Count < 1)
        {
            intensifyParam.levelList.Clear();

            for(int i=0; i<3; i++)
            {
                intensifyParam.levelList.Add(1);
            }
        }

        DateTime lastDateTime = Util.TimeStamp2DateTime(intensifyParam.strengthAdTS);
        DateTime curDateTime = DateTime.Now;

        if (!Util.IsSameDay(lastDateTime, curDateTime))
        {
            intensifyParam.strengthAdPlayCount = 0;
            intensifyParam.strengthAdTS = Util.DateTime2TimeStamp(curDateTime);
        }
    }

    /// <summary>
    /// typeId is 1-based: type 1 maps to levelList[0]. A typeId outside 1 to the list length throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public int GetIntensifyLvl(int typeId)
    {
        IntensifyParam intensifyParam = playerData.intensifyData;
        int index = typeId - 1;

        return intensifyParam.levelList[index];
    }

    /// <summary>
    /// Adds one level to the type's entry, using the same 1-based mapping as GetIntensifyLvl.
    /// </summary>
    public void UpgreadeIntensifyLvl(int typeId)
    {
        IntensifyParam intensifyParam = playerData.intensifyData;
        int index = typeId - 1;

        intensifyParam.levelList[index] = intensifyParam.levelList[index] +1;
    }

    /// <summary>
    /// Records a best award id only once; HasGetBestAward checks the same list.
    /// </summary>
    public void GetBestAward(int awardId)
    {
        if (!playerData.drawData.bestAwards.Contains(awardId))
        {
            playerData.drawData.bestAwards.Add(awardId);
        }
    }

    /// <summary>
    /// 是否领取最好奖励
    /// </summary>
    public bool HasGetBestAward(int awardId)
    {
        return playerData.drawData.bestAwards.Contains(awardId);
    }

    /// <summary>
    /// Marks the guide step done, and when GuideTextData reports it as the last step of its series,
    /// marks that series done too.
    /// </summary>
    public void FinishGuide(int guideId)
    {
        if (!playerData.guideInfo.GuideFinishIds.Contains(guideId))
        {
            playerData.guideInfo.GuideFinishIds.Add(guideId);
        }

        if (SingletonBase<GuideTextData>.Instance.LastIdOfSeries(guideId))
        {
            FinishSeriesGuide(SingletonBase<GuideTextData>.Instance.GetSeriesId(guideId));
        }
    }

    public bool IsFinishGuide(int guideId)
    {
        return playerData.guideInfo.GuideFinishIds.Contains(guideId);
    }

    public void FinishSeriesGuide(int seriesId)
    {
        if (!playerData.guideInfo.GuideSeriesFinishIds.Contains(seriesId))
        {
            playerData.guideInfo.GuideSeriesFinishIds.Add(seriesId);
        }
    }

    public bool IsFinishSeriesGuide(int seriesId)
    {
        return playerData.guideInfo.GuideSeriesFinishIds.Contains(seriesId);
    }
}


/// <summary>
/// Each section is created by its field initializer, so both a fresh save and a loaded save whose
/// JSON lacks a section end up with non-null sections.
/// </summary>
public class PlayerDataParam
{
    public PlayerInfoParam playerInfo=new PlayerInfoParam();

    public SignInParam signInParam = new SignInParam();

    public MissionParam missionData = new MissionParam();

    public IntensifyParam intensifyData = new IntensifyParam();

    public DrawParam drawData = new DrawParam();

    public GuideDataParam guideInfo = new GuideDataParam();
}



/// <summary>
/// Per-player values. coin, score, dinasourId, highScore and scoreScale keep only a
/// DesCode-encrypted string in memory; each getter decrypts and parses it. An unset string gives 0,
/// except dinasourId, which gives 11, and scoreScale, which gives 1.
/// </summary>
public class PlayerInfoParam
{
    public string nickName = "Player";

    private string _des_coin;
    public int coin
    {
        get { if (_des_coin==null) return 0; return Int32.Parse(DesCode.DecryptDES(_des_coin, "CHANGEME")); }
        set { _des_coin = DesCode.EncryptDES(value.ToString(), "CHANGEME"); }
    }


    private string _des_score;
    public int score
    {
        get { if (_des_score==null) return 0; return Int32.Parse(DesCode.DecryptDES(_des_score, "CHANGEME")); }
        set { _des_score = DesCode.EncryptDES(value.ToString(), "CHANGEME"); }
    }

    public int roundDestroy;

    public int allDestroy;

    public int play;

    public int noAdPlay;

    public DateTime firstEnterDate;

    /// <summary>
    /// Nullable, so having no last-entry time is a valid state.
    /// </summary>
    public DateTime? lastEnterData;

    public bool onTrial;

    private string _des_dinasourId;
    public int dinasourId
    {
        get { if (_des_dinasourId==null) return 11; return Int32.Parse(DesCode.DecryptDES(_des_dinasourId, "CHANGEME")); }
        set { _des_dinasourId = DesCode.EncryptDES(value.ToString(), "CHANGEME"); }
    }

    public int realDinasourId;
    public bool isGiveInitCoin;

    /// <summary>
    /// 每日金币领取时间戳
    /// </summary>
    public int coinGiftTimeStamp;
    /// <summary>
    /// 每日金币领取次数
    /// </summary>
    public int coinGiftCount;

    /// <summary>
    /// 每日试用恐龙时间戳
    /// </summary>
    public int tryDinosaurTimestamp;
    /// <summary>
    /// 每日试用恐龙次数
    /// </summary>
    public int tryDinosaurCount;

    private string _des_highScore;
    public int highScore
    {
        get { if (_des_highScore==null) return 0; return Int32.Parse(DesCode.DecryptDES(_des_highScore, "CHANGEME")); }
        set { _des_highScore = DesCode.EncryptDES(value.ToString(), "CHANGEME"); }
    }

    /// <summary>
    /// Ids of unlocked dinosaurs, kept free of duplicates by UnLockDinosaur; its count drives
    /// scoreScale.
    /// </summary>
    public List<int> unLockDinasours = new List<int>();


    public bool firstEnterGame = true;
    public int enterDays = 1;

    public int continueWin;

    public int continueFail;

    public float loginTime;


    public bool isLegend;
    public bool getAllDinosaurs;
    public bool getNoAd;

    public int drawTimesWithNoBestAward;

    private string _des_scoreScale;
    public int scoreScale
    {
        get { if (_des_scoreScale==null) return 1; return Int32.Parse(DesCode.DecryptDES(_des_scoreScale, "CHANGEME")); }
        set { _des_scoreScale = DesCode.EncryptDES(value.ToString(), "CHANGEME"); }
    }

    public int missCoin;

    /// <summary>
    /// 记录每只恐龙试用加强次数
    /// </summary>
    public Dictionary<int, int> dinosaurAdCount = new Dictionary<int, int>();

    public bool adTryStrengthen;

    public int  trialRoundCount = 1;


    public List<int> areaUnlock = new List<int>();

    /// <summary>
    /// Ad views per rarity, compared with BuildSetting.DinosaurAreaUnlockADCount to decide whether
    /// the area is unlocked.
    /// </summary>
    public Dictionary<RareType, int> dinosaurArea = new Dictionary<RareType, int>();

    public int maxStrengthADCount;
}


public class SignInParam
{
    public int dailySignIndex;
    public string lastDailySignDate;
}


public class MissionParam
{
    public int lastRefreshTS;
    public List<MissionItemInfoParam> misisonList = new List<MissionItemInfoParam>();
    public List<int> curMissionIdList = new List<int>();

}

public class MissionItemInfoParam
{
    public int id;
    public int count;
    public int targetCount;
    public int refreshTS;
    public bool isFinish;
    public bool isGetReward;
    public int getRewardTS;
    public MissionType missionType;
}


/// <summary>
/// levelList holds one level per upgrade type at index typeId - 1; strengthAdTS is the timestamp
/// used for the daily reset of strengthAdPlayCount.
/// </summary>
public class IntensifyParam
{
    public int strengthAdPlayCount;
    public int strengthAdTS;
    public List<int> levelList = new List<int>();
}
