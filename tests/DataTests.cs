using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Issue 6: the tables, the save, the settings, the daily missions and the rules on them.</summary>
[Collection("Engine")]
public class DataTests
{
    public DataTests()
    {
        TestEnv.Fresh();
    }

    static int Yesterday()
    {
        return Util.DateTime2TimeStamp(DateTime.Now.AddDays(-1));
    }

    // ---- jobs

    [Fact]
    public void PlayerProgress_IsSavedAndComesBackOnTheNextStart()
    {
        PlayerData data = PlayerData.Instance;
        data.Init();
        data.Coin = 1234;
        data.UnLockDinosaur(23);
        data.playerData.playerInfo.dinasourId = 23;
        data.playerData.playerInfo.highScore = 4321;
        MissionMgr.Instance.Init();
        List<int> missions = data.GetMissionData().curMissionIdList.ToList();
        data.GetMissionItemInfo(missions[0]).count = 7;
        data.FinishGuide(101);
        data.SaveData();

        TestEnv.Restart();
        PlayerData again = PlayerData.Instance;
        Assert.NotSame(data, again);
        again.Init();

        PlayerInfoParam info = again.playerData.playerInfo;
        Assert.Equal(1234, again.Coin);
        Assert.Equal(23, info.dinasourId);
        Assert.Equal(4321, info.highScore);
        Assert.Equal(2, info.scoreScale);
        Assert.True(again.IsDinosaurUnLock(11) && again.IsDinosaurUnLock(23));
        Assert.Equal(missions, again.GetMissionData().curMissionIdList);
        Assert.Equal(7, again.GetMissionItemInfo(missions[0]).count);
        Assert.True(again.IsFinishGuide(101));
        Assert.True(again.IsFinishSeriesGuide(1));
    }

    [Fact]
    public void DesCode_RoundTripsWithTheSaveKey()
    {
        string secret = DesCode.EncryptDES("98765", "CHANGEME");

        Assert.NotEqual("98765", secret);
        Assert.Equal("98765", DesCode.DecryptDES(secret, "CHANGEME"));
    }

    [Fact]
    public void Tables_AnswerTheirGettersFromTheShippedFiles()
    {
        SelfAnimalData animals = SelfAnimalData.Instance;
        Assert.Equal("Raptor", animals.GetName(11));
        Assert.Equal(UnLockType.AD, animals.GetUnLockType(23));
        Assert.Equal(new[] { RareType.GENERAL, RareType.RARE, RareType.EPIC, RareType.LEGEND, RareType.SPECIAL }, animals.GetRareTypeList());

        DinosaurLevelData levels = DinosaurLevelData.Instance;
        Assert.Equal(1, levels.GetLevelByScore(0));
        Assert.Equal(3, levels.GetLevelByScore(180));
        Assert.Equal(levels.GetMaxLevel(), levels.GetLevelByScore(int.MaxValue));

        for (int rank = 1; rank <= 8; rank++)
        {
            List<int> ids = PropData.Instance.GetEligiblePropIdList(rank, 1);
            Assert.NotEmpty(ids);
            Assert.Contains(PropData.Instance.GetPropByWeight(ids), ids.Select(id => PropData.Instance.GetPropType(id)));
        }

        SettingData.Instance.Language = LanguageType.English;
        Assert.Equal("Raptor", LanguageData.Instance.GetText("Raptor"));
        Assert.Equal("Max", AINameData.Instance.GetENName(1));
        Assert.Contains("Page", Enumerable.Range(0, 1000).Select(i => AINameData.Instance.GetRandomName()));
        SettingData.Instance.Language = LanguageType.Chinese;
        Assert.Equal("迅猛龙", LanguageData.Instance.GetText("Raptor"));

        IntensifyPropertyData.Instance.GetCoinAndProperty(1, 2, out int coin, out float property);
        Assert.True(coin > 0 && property > 1);
        Assert.True(MissionData.Instance.GetDataRow() >= 4);
        Assert.Equal(30, RedPacketSystemData.Instance.GetTargetText("Lottery_2"));
        Assert.Equal(ClickType.Button, GuideTextData.Instance.GetClickType(101));
        Assert.Equal(SoundName.Destory_Tree, Enum.Parse<SoundName>(PlanetObjData.Instance.GetSoundName(1)));
        Assert.Equal(AwardType.Dinosaur, DrawData.Instance.GetAwardType(9));
        Assert.NotEqual("", GameOverCameraData.Instance.GetName(DataProperyTool.GetDinasourType(121)));
    }

    [Fact]
    public void LanguageData_HoldsEveryKeyTheCodePasses_InBothLanguages()
    {
        var keys = new List<string>
        {
            "MissionDestorySingle", "MissionGame", "MissionDestoryTotal", "MissionScore", "MissionLogin", "MissionAD",
            "MissionDraw", "元", "GameUIScore", "Searching", "CanBuy", "CanNotBuy", "CanUnLock", "CannotUnLock",
            "属性已满级", "金币不足", "升级", "是否试用", "NameEmpty", "NameTooLong", "NameSensitive", "金币遗漏提示",
            "EndBiggest", "EndNewRecord", "EndDestory", "EndRank", "普通", "稀有", "史诗", "传说", "特殊",
            "购买N个普通恐龙后解锁", "购买N个稀有恐龙后解锁", "购买N个史诗恐龙后解锁", "试用提示", "强化试用提示",
        };
        for (int rank = 1; rank <= 8; rank++) keys.Add("zi-" + rank + "m");
        foreach (string id in SelfAnimalData.Instance.GetIDList()) keys.Add(SelfAnimalData.Instance.GetName(int.Parse(id)));
        foreach (string id in MissionData.Instance.GetIDList()) keys.Add("Mission_Desc_" + id);
        foreach (string id in IntensifyData.Instance.GetIDList())
        {
            keys.Add(IntensifyData.Instance.GetName(int.Parse(id)));
            keys.Add(IntensifyData.Instance.GetTipsKey(int.Parse(id)));
        }
        foreach (string id in MatchTipsData.Instance.GetIDList()) keys.Add(MatchTipsData.Instance.GetKey(int.Parse(id)));
        foreach (string id in GuideTextData.Instance.GetIDList()) keys.Add(GuideTextData.Instance.GetGuideText(int.Parse(id)));

        foreach (LanguageType language in new[] { LanguageType.Chinese, LanguageType.English })
        {
            SettingData.Instance.Language = language;
            foreach (string key in keys)
                Assert.True(LanguageData.Instance.GetText(key) != "", language + " lacks " + key);
        }
    }

    [Fact]
    public void Settings_AreSavedAndReadBack()
    {
        SettingData settings = SettingData.Instance;
        DevicesQualityLevel raised = DevicesQualityLevel.UnKnow;
        settings.QualityOnChange += level => raised = level;
        settings.settingData.musicVol = 0.25f;
        settings.settingData.soundVol = 0.5f;
        settings.PlayerSettingQualityLevel = DevicesQualityLevel.Low;
        settings.Language = LanguageType.English;
        settings.SaveData();
        Assert.Equal(DevicesQualityLevel.Low, raised);

        TestEnv.Restart();
        SettingData again = SettingData.Instance;
        Assert.NotSame(settings, again);
        Assert.Equal(0.25f, again.settingData.musicVol);
        Assert.Equal(0.5f, again.settingData.soundVol);
        Assert.Equal(DevicesQualityLevel.Low, again.PlayerSettingQualityLevel);
        Assert.Equal(LanguageType.English, again.Language);
    }

    [Fact]
    public void DailyMissions_AreDrawnFromTheTableAndRefreshedOnANewDay()
    {
        PlayerData.Instance.Init();
        MissionMgr.Instance.Init();
        MissionParam missions = PlayerData.Instance.GetMissionData();
        int rows = MissionData.Instance.GetDataRow();

        Assert.Equal(MissionMgr.ShowMissionCount, missions.curMissionIdList.Distinct().Count());
        Assert.All(missions.curMissionIdList, id => Assert.InRange(id, 1, rows));
        Assert.Equal(rows, missions.misisonList.Count);
        Assert.Equal(MissionData.Instance.GetTargetCount(2), PlayerData.Instance.GetMissionItemInfo(2).targetCount);

        // Same day: nothing changes.
        int shown = missions.curMissionIdList[0];
        PlayerData.Instance.GetMissionItemInfo(shown).count = 1;
        MissionMgr.Instance.RefreshMission();
        Assert.Equal(1, PlayerData.Instance.GetMissionItemInfo(shown).count);

        // A new day: a fresh draw with progress cleared.
        missions.lastRefreshTS = Yesterday();
        MissionMgr.Instance.RefreshMission();
        Assert.True(Util.IsSameDay(Util.TimeStamp2DateTime(missions.lastRefreshTS), DateTime.Now));
        Assert.All(missions.misisonList, m => Assert.Equal(0, m.count));
        Assert.Equal(MissionMgr.ShowMissionCount, missions.curMissionIdList.Distinct().Count());
    }

    // ---- rules

    [Fact]
    public void UnlockRules_StarterOnce_ScoreScaleFollowsUnlocks_AreasNeedAds()
    {
        PlayerData data = PlayerData.Instance;
        data.Init();
        Assert.Equal(new List<int> { 11 }, data.playerData.playerInfo.unLockDinasours);
        Assert.Equal(11, data.playerData.playerInfo.realDinasourId);
        Assert.Equal(1, data.playerData.playerInfo.scoreScale);

        data.UnLockDinosaur(41);
        data.UnLockDinosaur(41);
        Assert.Equal(2, data.GetUnLockCount());
        Assert.Equal(2, data.playerData.playerInfo.scoreScale);

        for (int i = 1; i < BuildSetting.Instance.DinosaurAreaUnlockADCount; i++)
            data.AddDinosaurAreaUnlockADCount(RareType.RARE);
        Assert.False(data.IsDinosaurAreaUnlock(RareType.RARE));
        data.AddDinosaurAreaUnlockADCount(RareType.RARE);
        Assert.True(data.IsDinosaurAreaUnlock(RareType.RARE));
        Assert.False(data.IsDinosaurAreaUnlock(RareType.EPIC));

        data.GiveInitCoin(300);
        data.GiveInitCoin(300);
        Assert.Equal(300, data.Coin);
    }

    [Fact]
    public void UnlockRules_UnlockAllBuildUnlocksEveryDinosaur()
    {
        BuildSetting.Instance.IsUnDinosaur = true;
        PlayerData.Instance.Init();

        Assert.Equal(SelfAnimalData.Instance.GetDataRow(), PlayerData.Instance.GetUnLockCount());
    }

    [Fact]
    public void DailyLimits_CoinGiftAndTrials_ResetOnANewDay()
    {
        PlayerData data = PlayerData.Instance;
        data.Init();
        for (int i = 0; i < BuildSetting.Instance.coinGiftDailyLimit; i++) data.AddCoinGiftCount();
        for (int i = 0; i < BuildSetting.Instance.tryDinosaurDailyLimit; i++) data.AddTryDinosaurCount();
        Assert.True(data.GetCoinGiftLimit());
        Assert.True(data.GetTryDinosaurLimit());

        data.playerData.playerInfo.coinGiftTimeStamp = Yesterday();
        data.playerData.playerInfo.tryDinosaurTimestamp = Yesterday();
        Assert.False(data.GetCoinGiftLimit());
        Assert.False(data.GetTryDinosaurLimit());
        Assert.Equal(0, data.GetCoinGiftCount());
        Assert.Equal(0, data.GetTryDinosaurCount());
    }

    [Fact]
    public void DailyLimits_UpgradeAdCount_ResetsAtTheFirstStartOfANewDay()
    {
        PlayerData data = PlayerData.Instance;
        data.Init();
        data.playerData.intensifyData.strengthAdPlayCount = 3;
        data.SaveData();

        TestEnv.Restart();
        PlayerData.Instance.Init();
        Assert.Equal(3, PlayerData.Instance.playerData.intensifyData.strengthAdPlayCount);

        PlayerData.Instance.playerData.intensifyData.strengthAdTS = Yesterday();
        PlayerData.Instance.SaveData();
        TestEnv.Restart();
        PlayerData.Instance.Init();
        Assert.Equal(0, PlayerData.Instance.playerData.intensifyData.strengthAdPlayCount);
        Assert.Equal(new List<int> { 1, 1, 1 }, PlayerData.Instance.playerData.intensifyData.levelList);
    }

    [Fact]
    public void Draw_PicksPrizesByTheirWeights()
    {
        DrawData draw = DrawData.Instance;
        List<int> weights = draw.GetIDList().Select(id => draw.GetWeight(int.Parse(id))).ToList();
        int[] hits = new int[weights.Count];
        const int n = 20000;
        for (int i = 0; i < n; i++) hits[ProbabilityMgr.GetRand(weights)]++;

        float total = weights.Sum();
        for (int i = 0; i < weights.Count; i++)
            Assert.InRange(hits[i] / (float)n, weights[i] / total - 0.015f, weights[i] / total + 0.015f);
    }

    [Fact]
    public void Draw_GivesTheBestAwardOnceItsMissCountIsReached_AndFreeRoundsHoldNoAdPrizes()
    {
        PlayerData data = PlayerData.Instance;
        data.Init();
        data.FinishSeriesGuide(4);
        new GameObject("GamePSPool").AddComponent<SpawnPool>();
        DrawPanel panel = Object.Instantiate(Resources.Load<GameObject>("DrawPanel")).GetComponent<DrawPanel>();
        panel.Init();
        data.playerData.drawData.crown = 3;

        // Enough draws without the best award (row 9): the next draw gives it.
        data.playerData.playerInfo.drawTimesWithNoBestAward = DrawData.Instance.GetGetTimes(9);
        panel.Show();
        DrawDataParam got = null;
        panel.DrawClick(null, award => got = award);
        Assert.Equal(102, got.awardID);
        Assert.True(data.HasGetBestAward(9));
        Assert.Equal(0, data.playerData.playerInfo.drawTimesWithNoBestAward);

        // Next session: 9 is won for good and the next best award (10) needs an ad, so the free
        // pool is the free coin prizes, each drawn once.
        panel.Show();
        var drawn = new List<int>();
        for (int i = 0; i < 5; i++) panel.DrawClick(null, award => drawn.Add(award.int_id));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, drawn.OrderBy(id => id));
    }

    [Fact]
    public void SensitiveWords_RejectNamesContainingAListedWord()
    {
        SensitiveWordData words = SensitiveWordData.Instance;

        Assert.False(words.isVaild("BigFuckRex"));
        Assert.False(words.isVaild("我是傻逼"));
        Assert.True(words.isVaild("Dino Max"));
        Assert.True(words.isVaild(""));
    }

    [Fact]
    public void NpcFormulas_DifficultyMixAndScoreScale()
    {
        Assert.Equal(new[] { 0, 2, 5 }, DataProperyTool.GetNPCDifficulty(3));
        Assert.Equal(new[] { 2, 2, 3 }, DataProperyTool.GetNPCDifficulty(4));
        Assert.Equal(new[] { 3, 2, 2 }, DataProperyTool.GetNPCDifficulty(15));
        Assert.Equal(new[] { 4, 3, 0 }, DataProperyTool.GetNPCDifficulty(16));
        Assert.Equal(new[] { 6, 1, 0 }, DataProperyTool.GetNPCDifficulty(32));
        Assert.Equal(new[] { 2, 3, 2 }, DataProperyTool.GetNPCDifficulty(33));
        Assert.Equal(new[] { 2, 3, 2 }, DataProperyTool.GetNPCDifficulty(0));

        // Clamped up to 1; otherwise drawn from [player - 4, player) on Easy.
        Assert.Equal(1f, DataProperyTool.GetNPCScoreScale(2, NPCDifficultyType.Middle));
        for (int i = 0; i < 200; i++)
            Assert.InRange(DataProperyTool.GetNPCScoreScale(6, NPCDifficultyType.Easy), 2f, 5f);

        PlayerData.Instance.Init();
        PlayerData.Instance.playerData.playerInfo.continueWin = 3;
        Assert.Equal(0.9f, DataProperyTool.GetBaseScoreScale(NPCDifficultyType.Easy), 3);
        PlayerData.Instance.playerData.playerInfo.continueWin = 0;
        PlayerData.Instance.playerData.playerInfo.continueFail = 2;
        Assert.Equal(0.7f, DataProperyTool.GetBaseScoreScale(NPCDifficultyType.Middle), 3);
    }
}
