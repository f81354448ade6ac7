using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 9: ads, billing and analytics through AdManager/ADInterface, LorbetraSdkUtil and the phone host
/// stand-in (Platform.PhoneHost answers an ad two frames later; PayBuild answers unpaid), in the running game.
/// </summary>
[Collection("Engine")]
public class AdsTests
{
    static PlayerData Player => SingletonBase<PlayerData>.Instance;
    static PlayerInfoParam Info => Player.playerData.playerInfo;
    static BuildSetting Setting => BuildSetting.Instance;

    /// <summary>Runs start-program commands and returns what the game logged meanwhile ([phone], [billing] lines).</summary>
    internal static string Log(params string[] commands)
    {
        // Console.Out is swapped so the [phone] and [billing] lines written during the commands
        // are caught in this log, along with what each command returns.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            foreach (string command in commands)
                log.Write(TestEnv.Type(command));
        }
        finally
        {
            // Restored in finally, so a command that throws does not leave later tests writing
            // into this log.
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>Clicks and waits for the host's answer to an ad.</summary>
    static string Click(string name) => Log("click " + name, "wait 0.2");

    /// <summary>Plays a round from the menu and ends it by the game's own StopGame; the result screen shows.</summary>
    static string PlayRound(int coins = 0) => Log("click btnStartGame", "wait 15") + EndRound(coins);

    /// <summary>Ends the playing round with that many coins collected (as eating would give).</summary>
    static string EndRound(int coins)
    {
        // The coin count is set before StopGame, so the result screen and the reward read it.
        CharacterMgr.Instance.CoinCount = coins;
        TestEnv.Type("wait 0.1");
        GameMgr.Instance.StopGame();
        return Log("wait 7");
    }

    [Fact]
    public void CoinGift_AddsCoinsUpToTheDailyLimit_ThenIsRefusedUntilTheNextDay()
    {
        TestEnv.StartGame();
        for (int i = 1; i <= Setting.coinGiftDailyLimit; i++)
        {
            string log = Click("coinGiftBtnGO");
            Assert.Contains("[phone] unityShowAd CoinGift -> watched", log);
            // Coins grow by coinGiftCount for each watched ad, so after the i-th ad the total is i
            // times that amount.
            Assert.Equal(Setting.coinGiftCount * i, Player.Coin);
        }
        Assert.Equal(Setting.coinGiftDailyLimit, GlobalVariableInfor.GetWatchVideoCount());
        // Once the daily limit is reached the button is hidden, and a click finds no active
        // object. The coins stay at the limit's total.
        Assert.Contains("no active object", Click("coinGiftBtnGO"));
        Assert.Equal(Setting.coinGiftCount * Setting.coinGiftDailyLimit, Player.Coin);

        // Moving the stamp back a day makes the limit lapse without any clock change.
        Info.coinGiftTimeStamp -= 24 * 3600;
        Assert.False(Player.GetCoinGiftLimit());
    }

    [Fact]
    public void FailedAd_GrantsNothing()
    {
        TestEnv.StartGame();
        // From here on, every ad the host answers comes back failed.
        Platform.PhoneHost.AdResult = "failed";
        string log = Click("coinGiftBtnGO") + Click("coinDoubleRangeBtnGO") + Click("MainMenuPanel/strengthContainer/StrengthenItem1");
        Assert.Contains("[phone] unityShowAd CoinGift -> failed", log);
        Assert.Contains("[phone] unityShowAd CoinRange -> failed", log);
        Assert.Contains("[phone] unityShowAd StrengthAttack -> failed", log);

        Assert.Equal(0, Player.Coin);
        Assert.Equal(0, Info.coinGiftCount);
        Assert.False(GameMgr.Instance.isDoubleRangeCoinRadius);
        Assert.Equal(1, Player.GetIntensifyLvl(1));
        Assert.Equal(0, GlobalVariableInfor.GetWatchVideoCount());
        // A failed ad must still close the waiting panel.
        Assert.False(GameObject.Find("UICanvas").transform.Find("WaitingPanel").gameObject.activeSelf);
    }

    [Fact]
    public void CoinRangeAd_WidensTheCoinPickupForTheNextRoundOnly()
    {
        TestEnv.StartGame();
        Click("coinDoubleRangeBtnGO");
        Assert.True(GameMgr.Instance.isDoubleRangeCoinRadius);
        Assert.True(MainMenuPanel.Instance.coinDoubleRangeActiveGO.activeSelf);

        // The widened radius applies to this round.
        Log("click btnStartGame", "wait 15");
        Assert.Equal(Setting.coinAdRange, CharacterMgr.Instance.checkCoinRadius);
        EndRound(0);
        // The flag is cleared when the round ends, so only one round benefits.
        Assert.False(GameMgr.Instance.isDoubleRangeCoinRadius);
    }

    [Fact]
    public void AdUpgrade_RaisesTheLevelWithoutCoins()
    {
        TestEnv.StartGame();
        Click("MainMenuPanel/strengthContainer/StrengthenItem1");
        // The item goes from level 1 to 2, with one ad counted and no coins spent.
        Assert.Equal(2, Player.GetIntensifyLvl(1));
        Assert.Equal(1, Player.playerData.intensifyData.strengthAdPlayCount);
        Assert.Equal(0, Player.Coin);
    }

    [Fact]
    public void MissedCoinsAd_PaysTheMissedCoinsOnce()
    {
        TestEnv.StartGame();
        Info.missCoin = 150;
        MainMenuPanel.Instance.RefreshMissCoin();
        string log = Click("btnMissCoin") + Click("MissCoinPanel/btnGet");
        Assert.Contains("[phone] logEvent AD_LostGold Number-100|Item-主界面进入", log);
        // The full 150 is paid, even though the event reports a different number.
        Assert.Equal(150, Player.Coin);
        Assert.Equal(0, Info.missCoin);
        Assert.False(MainMenuPanel.Instance.btnMissCoin.activeSelf);
    }

    [Fact]
    public void DoubleRewardAd_AddsTheRoundsCoinsAgain()
    {
        TestEnv.StartGame();
        PlayRound(40);
        Assert.Equal(40, Player.Coin);
        Click("doubleRewardBtnGo");
        // 40 coins from the round plus 40 again from the ad gives 80.
        Assert.Equal(80, Player.Coin);
        Assert.False(GameOverPanel.Instance.doubleRewardBtnGo.activeSelf);
        Assert.True(GameOverPanel.Instance.continueBigBtnGO.activeSelf);
    }

    [Fact]
    public void SceneAdWithReward_TryStrengthen_StartsItsRoundOnVivo()
    {
        TestEnv.StartGame();
        Info.trialRoundCount = 10;
        Info.maxStrengthADCount = 2;
        string log = Click("btnStartGame") + Click("TryStrengthenPanel/btnTry");
        Assert.Contains("[phone] unityShowAd MaxDinosaur -> watched", log);
        Assert.Contains("[phone] logEvent Game playCount-0", log);
        Assert.True(Info.adTryStrengthen);
    }

    [Fact]
    public void InterstitialAndSceneAds_AreAskedAtTheirSpots_AndCounted()
    {
        TestEnv.StartGame();
        string log = Log("click btnDinosaur", "wait 0.2");
        Assert.Contains("[phone] logEvent ad_click_game ad_type-x|ad_postion-DinasourPanel_Show", log);
        Assert.Contains("[phone] unityShowAd DinasourPanel_Show -> watched", log);
        Log("click DinosaurPanel/btnClose", "wait 1");

        // VIVO: every fifth coin upgrade asks for an interstitial.
        Player.Coin = 100000;
        // Ad upgrades are used up and coins are plentiful, so each click below pays with coins.
        Player.playerData.intensifyData.strengthAdPlayCount = Setting.MaxStrengthAdCount;
        MainMenuPanel.Instance.RefreshStrength();
        // Four coin upgrades in a row bring no interstitial. The fifth one does.
        log = Log("click MainMenuPanel/strengthContainer/StrengthenItem1", "click MainMenuPanel/strengthContainer/StrengthenItem1",
            "click MainMenuPanel/strengthContainer/StrengthenItem1", "click MainMenuPanel/strengthContainer/StrengthenItem1");
        Assert.DoesNotContain("StrenghenCount", log);
        Assert.Contains("[phone] unityShowAd StrenghenCount", Click("MainMenuPanel/strengthContainer/StrengthenItem1"));

        // The playerAdInterval-th round offers the double-coin ad; playGameEndAd rounds without an ad bring the scene ad.
        Info.play = Setting.playerAdInterval - 1;
        Info.noAdPlay = Setting.playGameEndAd - 2;
        log = PlayRound();
        Assert.Contains("[phone] unityShowAd MatchPanel", log);
        Assert.Contains("[phone] unityShowAd GameOverPanel_SHow", log);
        Assert.True(DoubleCoinPanelShown());
        log = Log("click DoubleCoinPanel/btnCancel", "click continueSmallBtnGO", "wait 1");
        Assert.DoesNotContain("GameEndAd", log);

        // On the OPPO channel the ad shows on continue rather than in the double-coin panel.
        Setting.adChannel = AdChannelsType.OPPO;
        PlayRound();
        Assert.False(DoubleCoinPanelShown());
        log = Log("click continueSmallBtnGO", "wait 0.2");
        Assert.Contains("[phone] logEvent ad_click_game ad_type-x|ad_postion-GameEndAd", log);
        Assert.Contains("[phone] unityShowAd GameEndAd -> watched", log);
    }

    static bool DoubleCoinPanelShown() => GameObject.Find("DoubleCoinPanel") != null;

    [Fact]
    public void Purchases_AskBilling_UnpaidChangeNothing()
    {
        TestEnv.StartGame();
        Setting.payEnable = true;
        int unlocked = Player.GetUnLockCount();
        Log("click btnDinosaur", "wait 1");
        string log = Click("AllDinosaurPanel/btnSure");
        // PayBuild answers unpaid by default, so the purchase fails and nothing is unlocked.
        Assert.Contains("[billing] Pay 2 -> Fail", log);
        Assert.Null(GameObject.Find("AllDinosaurPanel"));
        Assert.False(Info.getAllDinosaurs);
        Assert.Equal(unlocked, Player.GetUnLockCount());
        Log("click DinosaurPanel/btnClose", "wait 1");

        Click("coinGiftBtnGO");
        Assert.Contains("[billing] Pay 1 -> Fail", Click("NoAdPanel/btnSure"));
        Assert.False(Info.getNoAd);

        // From here on, billing answers paid, and the no-ad purchase sticks.
        PayBuild.PayBuildPayManage.Result = "Success";
        Click("coinGiftBtnGO");
        Click("NoAdPanel/btnSure");
        Assert.True(Info.getNoAd);
    }

    [Fact]
    public void Analytics_ReachTheHostWithTheirKeysAndValues()
    {
        TestEnv.StartGame(reward: true);
        string log = Click("coinGiftBtnGO") + PlayRound() + Click("m_LotteryButton");
        Assert.Contains("[phone] logEvent AD_Coin show-1", log);
        Assert.Contains("[phone] logEvent ad_click_reward ad_type-x|ad_postion-CoinGift", log);
        Assert.Contains($"[phone] logEvent gt_get_coins coin_num-{Setting.coinGiftCount}|method-主界面金币礼包|coin_left-{Setting.coinGiftCount}", log);
        Assert.Contains("[phone] logEvent Game playCount-0", log);
        Assert.Contains("[phone] logEvent gt_end_play dragon_id-11|rank-", log);
        Assert.Contains("[phone] gameEvent UI_Wheel 转盘界面打开-0", log);
    }
}
