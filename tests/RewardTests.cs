/*
 * Runs the game's reward mode end to end and checks its payouts, pages and saved counters. Each
 * test starts a fresh save through Start, then works by typed commands through TestEnv.Type. It
 * reads results from the printed screen dump, from GlobalVariableInfor's static getters and from
 * PlayerPrefs. Relaunch reopens the same save folder, so a test can check what a second start
 * keeps. OpenPacket is the shared way to take a packet that is on screen and measure what it paid;
 * it needs such a packet to be showing already.
 */
using System.Linq;
using Platform;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 10: the reward mode (BuildSetting.showRedGift) through MainSceneManager's buttons and pages.</summary>
[Collection("Engine")]
public class RewardTests
{
    /// <summary>
    /// The balance is read anew on each access, so the difference between two reads is what was
    /// paid in between.
    /// </summary>
    static float Balance => GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);
    /// <summary>
    /// The whole printed dump of the screen; assertions look in it for substrings of the form
    /// "object: text".
    /// </summary>
    static string Screen => TestEnv.Type("screen");
    /// <summary>
    /// True when GameObject.Find resolves the path.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;

    /// <summary>A first start in reward mode; the new player's packet opened and taken unless asked not to.</summary>
    static void Start(bool takeFirstPacket = true)
    {
        // This makes a new save folder and sets showRedGift before the main scene loads, so the
        // new player's packet shows on this first start.
        TestEnv.StartGame(reward: true);
        if (takeFirstPacket)
        {
            TestEnv.Type("click m_OpenButton");
            TestEnv.Type("click m_GetButton");
        }
    }

    /// <summary>A second launch on the same save, as the start program does it.</summary>
    static void Relaunch()
    {
        // The quit comes before Restart, which clears the singleton statics and resets
        // CoroutineManager's quitting flag but keeps SaveFolder.
        Application.Quit();
        TestEnv.Restart();
        // This must be set again because Restart drops BuildSetting's cached instance, along with
        // any field a test changed on it.
        BuildSetting.Instance.showRedGift = true;
        Scenes.Register();
        Engine.LoadScene(Scenes.Main);
        Engine.Run(2);
    }

    /// <summary>Opens the red packet on screen; returns what it paid.</summary>
    static float OpenPacket()
    {
        // Example: a balance of 13.5 before and 20.0 after returns 6.5.
        float before = Balance;
        Assert.True(Shown("m_OpenButton"));
        TestEnv.Type("click m_OpenButton");
        TestEnv.Type("click m_GetButton");
        // Taking the packet must close its canvas, so the balance read below is the final one.
        Assert.False(Shown("RedPacketCanvas(Clone)"));
        return Balance - before;
    }

    // ---- jobs

    [Fact]
    public void FirstPacket_PaysInitPerCentOfTheFirstTarget_ShownOnTheWithdrawPage_OnlyOnce()
    {
        // The first packet is left unopened here so that it is still on screen.
        Start(takeFirstPacket: false);
        Assert.Contains("RedPacketCanvas(Clone)", Screen);
        TestEnv.Type("click m_OpenButton");
        // 27% of the first withdraw target, 50 yuan
        Assert.Equal(13.5f, Balance, 3);
        Assert.Contains("m_MoneyText: 13.50元", Screen);
        TestEnv.Type("click m_GetButton");
        TestEnv.Type("click m_WithdrawButton");
        string page = Screen;
        Assert.Contains("m_BalanceText: 13.50 元", page);
        Assert.Contains("m_HasMoneyText: 13.50元", page);

        // On the second start the first packet must not come again; the first start's save keeps
        // that it was taken.
        Relaunch();
        Assert.DoesNotContain("RedPacketCanvas", Screen);
    }

    /// <summary>
    /// The only balance here is the first packet's 13.50, below the 200 option, so the withdraw is
    /// refused.
    /// </summary>
    [Fact]
    public void Withdraw_ChoosingAnAmountAboveTheBalance_ShowsTheNoticeForASecond()
    {
        Start();
        TestEnv.Type("click m_WithdrawButton");
        Assert.Contains("m_CashText: 300元", Screen);
        // Withdraw2 is the option that sets a 200 target.
        TestEnv.Type("click Withdraw2");
        Assert.Equal(200f, GlobalVariableInfor.WithdrawTargetMoney);
        TestEnv.Type("click m_WithdrawPanel/m_WithdrawButton");
        Assert.Contains("m_TipsText: 余额不足", Screen);
        // 1.1 s is just past the notice's one second.
        Engine.Run(1.1f);
        Assert.DoesNotContain("余额不足", Screen);

        TestEnv.Type("click m_WithdrawPanel/m_BackButton");
        Assert.False(Shown("m_WithdrawPanel"));
        Assert.True(Shown("TopInfoPanel"));

        // Opened again: the first amount is the one chosen, and the one marked.
        TestEnv.Type("click m_WithdrawButton");
        // One step lets the reopened page apply its default choice before the check.
        Engine.Step();
        // Reopening goes back to 50, the first target, which is also the base of the first
        // packet's share.
        Assert.Equal(50f, GlobalVariableInfor.WithdrawTargetMoney);
        Assert.True(Shown("Withdraw0/m_SelectObj"));
        Assert.False(Shown("Withdraw2/m_SelectObj"));
    }

    /// <summary>
    /// A failed ad must not open the rain or count it; a watched one opens it, disables the button
    /// while it cools, and adds to the rain task.
    /// </summary>
    [Fact]
    public void RedPacketRain_OpensOnlyAfterAWatchedAd_CoolsDown_AndCountsForItsTask()
    {
        Start();
        PhoneHost.AdResult = "failed";
        TestEnv.Type("click m_RedGiftRainButton");
        // Half a second lets the ad result come back and the panel appear.
        Engine.Run(0.5f);
        Assert.False(Shown("m_RedPacketRainPanel"));

        PhoneHost.AdResult = "watched";
        TestEnv.Type("click m_RedGiftRainButton");
        Engine.Run(0.5f);
        Assert.True(Shown("m_RedPacketRainPanel"));
        // The count is 1, not 2: the failed attempt was not counted.
        Assert.Equal(1, GlobalVariableInfor.GetOpenRedPacketRainNumber());
        Assert.False(GameObject.Find("m_RedGiftRainButton").GetComponent<Button>().interactable);
        Assert.Contains("m_CoolingTimeText: 0", Screen);
        // The rain closes by itself within five seconds and the main screen returns.
        Engine.Run(5);
        Assert.False(Shown("m_RedPacketRainPanel"));
        Assert.True(Shown("TopInfoPanel"));

        TestEnv.Type("click m_RedGiftTaskButton");
        Assert.Contains("m_ProcessValueText: 1/2", Screen);
    }

    /// <summary>
    /// Each go button leads to its feature, and a task that is reached pays one packet and then
    /// shows as done.
    /// </summary>
    [Fact]
    public void RedPacketTasks_ShowProgress_GoButtonsLeadToRainAndWheel_AReachedTaskPaysOnce()
    {
        Start();
        TestEnv.Type("click m_RedGiftTaskButton");
        string page = Screen;
        Assert.Contains("m_TaskContentText: ● 打开红包雨2次", page);
        Assert.Contains("m_ProcessValueText: 0/2", page);
        Assert.Contains("m_TaskContentText: ● 观看广告5次", page);

        // Task4's go button swaps the task page for the wheel page.
        TestEnv.Type("click m_RedPacketTaskPanel/Task4/m_GoButtonObj");
        Assert.True(Shown("m_LotteryPanel"));
        Assert.False(Shown("m_RedPacketTaskPanel"));
        TestEnv.Type("click m_LotteryPanel/m_BackButton");

        // task 2's go button: the rain through its ad, twice, each rain let to end
        for (int i = 1; i <= 2; i++)
        {
            TestEnv.Type("click m_RedGiftTaskButton");
            TestEnv.Type("click m_RedPacketTaskPanel/Task2/m_GoButtonObj");
            Engine.Run(0.5f);
            Assert.True(Shown("m_RedPacketRainPanel"));
            // The rain counter matches the pass number, so each pass adds exactly one rain.
            Assert.Equal(i, GlobalVariableInfor.GetOpenRedPacketRainNumber());
            Engine.Run(5);
        }
        TestEnv.Type("click m_RedGiftTaskButton");
        // Each rain came through an ad, so after two of them a progress of 2/5 shows, and the
        // reached rain task sets isReviveTask.
        Assert.Contains("m_ProcessValueText: 2/5", Screen);
        Assert.True(GlobalVariableInfor.isReviveTask);
        Assert.False(Shown("m_RedPacketTaskPanel/Task2/m_GoButtonObj"));
        TestEnv.Type("click m_RedPacketTaskPanel/Task2/m_GetAwardButtonObj");
        Engine.Run(0.5f);
        Assert.True(OpenPacket() > 0);
        Assert.Contains("Text: 已完成", Screen);
        // After the award is taken, the go button is found again but can no longer be clicked.
        Assert.False(GameObject.Find("m_RedPacketTaskPanel/Task2/m_GoButtonObj").GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Today's sign-in pays one packet; a second claim, also after a relaunch on the same day, pays
    /// nothing and keeps the balance.
    /// </summary>
    [Fact]
    public void DailySignIn_PaysTodaysPacketOnce_RefusesTheSecondTime_AlsoAfterARestart()
    {
        Start();
        Assert.True(GlobalVariableInfor.GetHasDailyCheck());
        TestEnv.Type("click m_DailyCheckButton");
        Assert.Contains("m_Description: 可领取", Screen);
        // A day other than today cannot be claimed.
        TestEnv.Type("click Day2");
        Assert.False(GlobalVariableInfor.isEnableReviveButton);
        TestEnv.Type("click Day1");
        TestEnv.Type("click m_GetRewardButton");
        Assert.True(OpenPacket() > 0);
        Assert.Contains("m_Description: 已领取", Screen);

        float balance = Balance;
        TestEnv.Type("click m_GetRewardButton");
        Assert.False(Shown("RedPacketCanvas(Clone)"));

        // The same-day relaunch must keep the claim: no revive awards are open and no daily check
        // is pending.
        Relaunch();
        Assert.Equal(0, GlobalVariableInfor.CanReviveAwardCount);
        Assert.False(GlobalVariableInfor.GetHasDailyCheck());
        TestEnv.Type("click m_DailyCheckButton");
        TestEnv.Type("click Day1");
        TestEnv.Type("click m_GetRewardButton");
        Assert.False(Shown("RedPacketCanvas(Clone)"));
        Assert.Equal(balance, Balance);
    }

    /// <summary>
    /// The first two spins are free; after them each spin needs a watched ad, and the spin count,
    /// video count and remaining text follow only spins that happened.
    /// </summary>
    [Fact]
    public void LuckyWheel_TwoFreeSpins_ThenVideoSpins_FifteenCashFragmentsPayAPacket()
    {
        Start();
        Assert.True(Turned("m_ArrowTrans", 1.5f) > 360);   // the main screen's pointer: two turns each 1.5 s
        TestEnv.Type("click m_LotteryButton");
        Assert.Contains("m_RemainingCountText: (剩余10次)", Screen);
        for (int i = 1; i <= 2; i++)
        {
            TestEnv.Type("click m_DrawButtonObj");
            // This is measured over the first second of the spin; the remaining 3.5 s let it
            // finish.
            Assert.True(Turned("m_LotteryObj", 1) > 180);   // ten turns in 4 s, the first second eases in
            Engine.Run(3.5f);
            Assert.Equal(i, GlobalVariableInfor.GetUseLotteryCount());
            // Each spin adds one to three fragments, so after i spins the total lies between i and
            // 3i.
            Assert.InRange(Fragments(), i, 3 * i);
        }
        Assert.Equal(0, GlobalVariableInfor.GetWatchVideoCount());

        PhoneHost.AdResult = "failed";
        TestEnv.Type("click m_DrawButtonObj");
        Engine.Run(4.5f);
        // The failed ad gives no spin, so the count stays at the two free spins.
        Assert.Equal(2, GlobalVariableInfor.GetUseLotteryCount());

        PhoneHost.AdResult = "watched";
        TestEnv.Type("click m_DrawButtonObj");
        Engine.Run(4.5f);
        Assert.Equal(3, GlobalVariableInfor.GetUseLotteryCount());
        Assert.Equal(1, GlobalVariableInfor.GetWatchVideoCount());
        // 10 - 3 spins used leaves 7.
        Assert.Contains("m_RemainingCountText: (剩余7次)", Screen);

        // Fifteen cash fragments are written to the save directly; one step lets the game see
        // them, use them up and raise a packet.
        PlayerPrefs.SetInt(GlobalVariableInfor.OneHundredDebris, 15);
        Engine.Step();
        Assert.Equal(0, GlobalVariableInfor.GetOneHundredDebrisNumber());
        Assert.True(GlobalVariableInfor.GetRedPacketByLottery);
        Assert.True(OpenPacket() > 0);
    }

    /// <summary>How far (degrees) the object turns about z over the next frames, frame by frame.</summary>
    static float Turned(string path, float seconds)
    {
        // Sampling each frame and adding the absolute DeltaAngle counts turns across the 360 wrap:
        // z going from 350 to 10 adds 20, not 340. A single frame that moves more than 180 degrees
        // would be undercounted. The loop runs about seconds × 30 steps.
        Transform t = GameObject.Find(path).transform;
        float turned = 0;
        for (float s = 0; s < seconds; s += 1 / 30f)
        {
            float z = t.eulerAngles.z;
            Engine.Step();
            turned += Mathf.Abs(Mathf.DeltaAngle(z, t.eulerAngles.z));
        }
        return turned;
    }

    /// <summary>All fragments won (each spin gives one to three).</summary>
    static int Fragments() => GlobalVariableInfor.GetOneHundredDebrisNumber() + GlobalVariableInfor.GetiPhoneDebrisNumber() + GlobalVariableInfor.GetHonourDebrisNumber()
        + GlobalVariableInfor.GetAirPodsDebrisNumber() + GlobalVariableInfor.GetTwoHundredDebrisNumber() + GlobalVariableInfor.GetJingDongCardDebrisNumber();

    /// <summary>
    /// A round's end pays a packet and, here by a fixed random draw, a card; merging needs all five
    /// colours and uses them up.
    /// </summary>
    [Fact]
    public void DividendCards_ARoundsEndPaysAPacketAndMayGiveACard_AllColoursMergeIntoAGoldCard()
    {
        Start();
        // Finishing guide series 1 to 3 and hiding the guide panel lets the start click begin a
        // round and not a tutorial step.
        PlayerData.Instance.FinishSeriesGuide(1);
        PlayerData.Instance.FinishSeriesGuide(2);
        PlayerData.Instance.FinishSeriesGuide(3);
        UIMgr.HidePanel(PanelType.GuidePanel);
        TestEnv.Type("click btnStartGame");
        Engine.Run(15);
        Assert.Equal(GameState.Playing, GameMgr.Instance.gameState);
        // the card roll comes with the round's packet, by chance: each frame draws anew from a generator whose first
        // draws all land at or under RandomGetBonusCardProb
        int seed = CardSeed();
        GameMgr.Instance.StopGame();
        // The generator is reseeded before each frame until the packet shows, for at most 300
        // frames, so the card roll uses the chosen seed.
        for (int i = 0; i < 300 && !Shown("RedPacketCanvas(Clone)"); i++)
        {
            Random.InitState(seed);
            Engine.Step();
        }
        Engine.Run(0.5f);
        string end = Screen;
        Assert.Contains("GameOverPanel", end);
        Assert.Contains("CardCanvas(Clone)", end);
        Assert.Equal(1, GlobalVariableInfor.GetCompleteRedPacketCount());
        // Exactly one card was given.
        Assert.Equal(1, GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.TotalCardCount));
        Assert.True(OpenPacket() > 0);
        TestEnv.Type("click m_TakeButton");

        TestEnv.Type("click m_CardBonusObj");
        TestEnv.Type("click m_CompositeButton");
        Assert.Contains("m_TipsText: 未集满五张分红卡", Screen);

        // Each colour is set to one in the save; the following step lets the page recount to 5/5.
        foreach (string colour in new[] { "RedCard", "OrangeCard", "YellowCard", "GreenCard", "BlueCard" })
        {
            PlayerPrefs.SetInt(colour, 1);
        }
        Engine.Step();
        Assert.Contains("m_CardBounsInforText: 5/5", Screen);
        TestEnv.Type("click m_CompositeButton");
        // 5.5 s covers the merge before its result text shows.
        Engine.Run(5.5f);
        Assert.Contains("m_DescriptionText: 恭喜获得1次分红资格", Screen);
        // The merge used up the red card.
        Assert.Equal(0, GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.RedCard));
    }

    static int CardSeed()
    {
        // This searches seeds upward from 0 for the first one whose first four Range(0, 101)
        // draws, each 0 to 100 inclusive, are all at or under the card chance. All stops at the
        // first draw that is too high.
        for (int seed = 0; ; seed++)
        {
            Random.InitState(seed);
            if (Enumerable.Range(0, 4).All(_ => Random.Range(0, 101) <= GlobalVariableInfor.RandomGetBonusCardProb))
            {
                return seed;
            }
        }
    }

    /// <summary>
    /// The winner row stays the same after going back and after a relaunch on the same day; moving
    /// the first game a day back makes it draw a new one.
    /// </summary>
    [Fact]
    public void DividendInfoPage_ShowsAWinnerRow_AndTheMainScreenTheDividendFigure()
    {
        Start();
        Assert.Contains("m_BonudsInforText: 0.00 元", Screen);
        TestEnv.Type("click m_BonusInforBtn");
        // One step lets the opened page fill its rows.
        Engine.Step();
        Assert.True(Shown("m_BonusInforPanel"));
        Assert.Matches(@"m_NameText: \S+", Screen);
        // the same winner after back and on a second start; the next day (first game a day earlier) draws anew
        string winner = "m_NameText: " + GameObject.Find("m_NameText").GetComponent<Text>().text;
        TestEnv.Type("click m_BackButton");
        Assert.False(Shown("m_BonusInforPanel"));
        Assert.Contains(winner, Open());
        Relaunch();
        Assert.Contains(winner, Open());
        // The first game time is written a day earlier so that the next start counts as a new day.
        PlayerPrefs.SetString(GlobalVariableInfor.FirstGameTime, System.DateTime.Now.AddDays(-1).ToString());
        Relaunch();
        Assert.DoesNotContain(winner, Open());

        // Clicks the info button, steps once and returns the screen dump.
        string Open()
        {
            TestEnv.Type("click m_BonusInforBtn");
            Engine.Step();
            return Screen;
        }
    }

    // ---- rules

    [Fact]
    public void PacketAmounts_ALargeShareOfTheRoomUnderTodaysCap_NeverBelowTheGuaranteed()
    {
        Start();
        // day 1: the cap is 52% of the 50 yuan target; sign-in, task and wheel packets take LP_Percent of the room left
        float room = 50f * GlobalVariableInfor.GP_UpperLimit[0] - Balance;
        TestEnv.Type("click m_DailyCheckButton");
        TestEnv.Type("click Day1");
        TestEnv.Type("click m_GetRewardButton");
        // The expected amount is room × LP_Percent rounded to cents, as the packet shows two
        // decimals.
        Assert.Equal(Mathf.Round(room * GlobalVariableInfor.LP_Percent * 100) / 100f, OpenPacket(), 3);

        // at the cap, the wheel's cash-fragment packet pays the guaranteed amount
        TestEnv.Type("click m_DailySignInPanel/m_CloseButton");
        TestEnv.Type("click m_LotteryButton");
        // 26 is 50 × 0.52, the day-1 cap, so the room left is zero.
        PlayerPrefs.SetFloat(GlobalVariableInfor.P_HaveMoney, 26f);
        PlayerPrefs.SetInt(GlobalVariableInfor.OneHundredDebris, 15);
        Engine.Step();
        // With zero room the guaranteed amount, rounded to cents, is paid.
        Assert.Equal(Mathf.Round(GlobalVariableInfor.G_Guaranteed * 100) / 100f, OpenPacket(), 3);
    }
}
