using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menus' jobs through UIMgr and the real panels, on a first start as the start program does it:
/// typed clicks where the panel has a button, the panel's own method where it has none.
/// </summary>
[Collection("Engine")]
public class UiTests
{
    static PlayerData Player => SingletonBase<PlayerData>.Instance;
    static PlayerInfoParam Info => Player.playerData.playerInfo;
    static string Tip => GameObject.Find("TipText")?.GetComponent<Text>().text;
    static T Panel<T>() where T : BasePanel => GameObject.Find("UICanvas").transform.Find(typeof(T).Name).GetComponent<T>();
    static bool Shown<T>() where T : BasePanel => Panel<T>().gameObject.activeSelf;

    /// <summary>A second launch on the same save folder, after the game quit.</summary>
    static void Relaunch()
    {
        Application.Quit();
        TestEnv.Restart();
        Scenes.Register();
        Engine.LoadScene(Scenes.Main);
        Engine.Run(2);
    }

    [Fact]
    public void MainMenu_Rename_RefusesEmptyTooLongAndSensitive_KeepsGoodNameAfterRestart_RandomName()
    {
        TestEnv.StartGame();
        string[] tips = { "The name cannot be empty", "The name is too long", "The name contains a banned word" };
        string[] names = { "", "ABCDEFGHIJKLMNO", "xxadminxx" };
        for (int i = 0; i < names.Length; i++)
        {
            TestEnv.Type("type inputName " + names[i]);
            Assert.Equal("Player", MainMenuPanel.Instance.inputName.text);
            Assert.Equal(tips[i], Tip);
        }
        TestEnv.Type("type inputName Rex");
        Relaunch();
        Assert.Equal("Rex", MainMenuPanel.Instance.inputName.text);

        TestEnv.Type("click btnRandomName");
        Assert.NotEqual("Rex", Info.nickName);
        Assert.Equal(Info.nickName, MainMenuPanel.Instance.inputName.text);
        Assert.Contains("Page", Enumerable.Range(0, 1000).Select(i => AINameData.Instance.GetRandomName()));
    }

    [Fact]
    public void DinosaurPanel_BrowsePreviewBuySelectAndUnlockByCondition()
    {
        TestEnv.StartGame();
        TestEnv.Type("click btnDinosaur");
        DinosaurPanel panel = DinosaurPanel.Instance;
        Assert.True(Shown<DinosaurPanel>());
        Assert.False(Shown<MainMenuPanel>());
        Assert.True(panel.AreaUnLock(12));
        Assert.False(panel.AreaUnLock(41));
        Assert.False(panel.dinosaurItemContents[0].objADBG.activeInHierarchy); // an open area shows no part of its lock

        // Short of coins the buy button offers the coin gift ad instead: nothing is bought.
        Item(12).OnItemClick();
        Assert.Equal(12, GameMgr.Instance.dinasourId);
        Assert.Contains("no active object named btnUnLock", TestEnv.Type("click btnUnLock"));
        TestEnv.Type("click btnBuy");
        Engine.Run(1);
        Assert.False(Player.IsDinosaurUnLock(12));
        Assert.Equal(BuildSetting.Instance.coinGiftCount, Player.Coin);

        Player.Coin = 600;
        TestEnv.Type("click btnBuy");
        Assert.True(Player.IsDinosaurUnLock(12));
        Assert.Equal(100, Player.Coin);
        Assert.Equal(12, Info.dinasourId);
        Assert.True(Shown<NewDinosaurPanel>());

        Item(11).OnItemClick();
        TestEnv.Type("click btnSelect");
        Assert.Equal(11, Info.dinasourId);

        // Dinosaur 21 unlocks after 3 plays.
        Item(21).OnItemClick();
        Assert.False(panel.btnUnLock.interactable);
        Info.play = 3;
        panel.Refresh();
        TestEnv.Type("click btnUnLock");
        Assert.True(Player.IsDinosaurUnLock(21));
        Assert.Equal(21, Info.dinasourId);

        TestEnv.Type("click DinosaurPanel/btnClose");
        Assert.True(Shown<MainMenuPanel>());
    }

    static DinosaurItem Item(int id) => DinosaurPanel.Instance.dinosaurItems.First(i => i.id == id.ToString());

    [Fact]
    public void Upgrades_PayCoinsForALevel_RefusedWhenShort_StopAtMaxLevel()
    {
        TestEnv.StartGame();
        // With the ad upgrades used up, an item the player cannot afford stays a coin upgrade.
        Player.playerData.intensifyData.strengthAdPlayCount = BuildSetting.Instance.MaxStrengthAdCount;
        Player.Coin = 300;
        MainMenuPanel.Instance.RefreshStrength();
        TestEnv.Type("click StrengthenItem1");
        Assert.Equal(2, Player.GetIntensifyLvl(1));
        Assert.Equal(80, Player.Coin);

        TestEnv.Type("click StrengthenItem1");
        Assert.Equal(2, Player.GetIntensifyLvl(1));
        Assert.Equal("Not enough coins", Tip);

        while (Player.GetIntensifyLvl(2) < StrengthenItem.MaxLevel)
        {
            Player.UpgreadeIntensifyLvl(2);
        }
        Player.Coin = 100000;
        MainMenuPanel.Instance.RefreshStrength();
        TestEnv.Type("click StrengthenItem2");
        Assert.Equal(StrengthenItem.MaxLevel, Player.GetIntensifyLvl(2));
        Assert.Equal(100000, Player.Coin);
        Assert.Equal("Already at max level", Tip);
    }

    [Fact]
    public void Missions_ShowProgress_ClaimRewardOnce_Refresh()
    {
        TestEnv.StartGame();
        TestEnv.Type("click btnMission");
        MissionItem item = MissionPanel.Instance.missionItemList[0];
        int id = Player.GetMissionData().curMissionIdList[0];
        int target = MissionData.Instance.GetTargetCount(id);
        MissionMgr.Instance.CheckMission(MissionData.Instance.GetMissionType(id), target);
        MissionPanel.Instance.Refresh();
        Assert.Equal($"({target}/{target})", item.textProgress.text);

        TestEnv.Type("click MissionItem0/missionInfo/getRewardBtn");
        int reward = MissionData.Instance.GetRewardCoin(id);
        Assert.Equal(reward, Player.Coin);
        Assert.True(item.doneBtn.activeSelf);
        item.GetRewardClick();
        Assert.Equal(reward, Player.Coin);

        // The refresh button of a claimed mission swaps in another one after its ad.
        TestEnv.Type("click MissionItem0/refreshBtn");
        Engine.Run(1);
        Assert.NotEqual(id, Player.GetMissionData().curMissionIdList[0]);
        Assert.False(item.doneBtn.activeSelf);
        item.waitTimeTxt.text = "";
        Engine.Run(1);
        Assert.Equal("", item.waitTimeTxt.text);
    }

    [Fact]
    public void CrownDraw_SpendsACrownForAPrize_NothingWithoutCrowns()
    {
        TestEnv.StartGame();
        Player.playerData.drawData.crown = 3;
        UIMgr.ShowPanel(PanelType.DrawPanel);
        for (int i = 0; i < 3; i++)
        {
            TestEnv.Type($"click DrawItem{i}/btnNone");
        }
        Assert.Equal(0, Player.playerData.drawData.crown);
        Assert.True(Player.Coin > 0 || Player.IsDinosaurUnLock(102));
        Assert.True(DrawPanel.Instance.objNoCrown.activeSelf);

        int coin = Player.Coin;
        DrawItem fourth = DrawPanel.Instance.GetComponentsInChildren<DrawItem>()[3];
        fourth.OnDrawClick();
        Assert.Equal(coin, Player.Coin);
        Assert.False(fourth.objInfo.activeSelf);
    }

    [Fact]
    public void Settings_VolumesAppliedAndSavedAcrossRestart()
    {
        TestEnv.StartGame();
        TestEnv.Type("click btnSetting");
        Assert.True(Shown<SettingPanel>());
        Panel<SettingPanel>().musicSlider.value = 0.25f;
        Panel<SettingPanel>().soundSlider.value = 1f;
        AudioSource[] sources = AudioManager.Instance.GetComponents<AudioSource>();
        Assert.Equal(0.75f, sources[0].volume);
        Assert.Equal(0f, sources[1].volume);
        TestEnv.Type("click SettingPanel/btnClose");
        Assert.False(Shown<SettingPanel>());

        Relaunch();
        Assert.Equal(0.75f, AudioManager.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(0.25f, Panel<SettingPanel>().musicSlider.value);
    }

    [Fact]
    public void DoubleCoin_RefusalKeepsTheCoins()
    {
        TestEnv.StartGame();
        // The offer comes every playerAdInterval-th game; its refusal keeps the coins.
        Info.play = BuildSetting.Instance.playerAdInterval;
        GameOverPanel.Instance.ShowDoubleCoin();
        TestEnv.Type("click DoubleCoinPanel/btnCancel");
        Assert.False(Shown<DoubleCoinPanel>());
        Assert.Equal(0, Player.Coin);
    }

    [Fact]
    public void TryOffers_TryUseOnRoundTwo_TryStrengthenLater()
    {
        TestEnv.StartGame();
        Info.trialRoundCount = 2;
        TestEnv.Type("click btnStartGame");
        Assert.True(Shown<TryUsePanel>());
        TestEnv.Type("click TryUsePanel/btnTry");
        Engine.Run(1);
        Assert.True(Info.onTrial);
        Assert.Equal(101, Info.dinasourId);
        Assert.False(Shown<MainMenuPanel>());

        // A later offer round with nothing left to try, on dinosaur 111: the round starts once.
        TestEnv.StartGame();
        Info.trialRoundCount = 10;
        Info.isLegend = true;
        Info.unLockDinasours.AddRange(new[] { 101, 102, 103, 111, 121 });
        Info.dinasourId = 111;
        string log = AdsTests.Log("click btnStartGame");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "gt_start_play"));
    }

    [Fact]
    public void QuitMenu_OnEscape_GiftUnlocksADinosaur_CloseAndQuit()
    {
        TestEnv.StartGame();
        TestEnv.Type("key Escape");
        Assert.NotNull(GameObject.Find("QuitGameMenu"));
        TestEnv.Type("click btnGetGift");
        Engine.Run(1);
        Assert.True(Player.IsDinosaurUnLock(111));
        TestEnv.Type("click QuitGameMenu/btnClose");
        Assert.Null(GameObject.Find("QuitGameMenu"));

        bool quit = false;
        Application.quitting += () => quit = true;
        // Once the gift is taken the menu shows the animated box instead.
        TestEnv.Type("key Escape");
        Engine.Run(0.5f);
        QuitBaoxAni box = GameObject.Find("QuitGameMenu/image").GetComponent<QuitBaoxAni>();
        Assert.Contains(box.GetComponent<Image>().sprite, box.sprites);
        // The second gift is coins, which the menu sees: the Attack upgrade then takes coins, not an ad.
        TestEnv.Type("click btnGetGift");
        Engine.Run(1);
        TestEnv.Type("click StrengthenItem1");
        Assert.Equal(1500 - 220, Player.Coin);
        TestEnv.Type("click btnQuit");
        Assert.True(quit);
    }

    [Fact]
    public void Tutorial_FirstStartRunsItsStepsInOrder()
    {
        TestEnv.StartGame();
        Engine.Run(3);
        Assert.Contains("Tap Start", TestEnv.Type("screen"));
        TestEnv.Type("click btnTarget");
        Engine.Run(15);
        Assert.Equal(GameState.Pause, GameMgr.Instance.gameState);
        Guide(2, "btnFullScreen", "btnFullScreen");
        Assert.Equal(GameState.Playing, GameMgr.Instance.gameState);

        // The first prop picked up: 301 pauses, 302 points at the prop button.
        CharacterMgr.Instance.dinosaurProp.AddProp();
        Engine.Run(5);
        Assert.Equal(GameState.Pause, GameMgr.Instance.gameState);
        Guide(3, "btnFullScreen", "btnTarget");
        Assert.Equal(GameState.Playing, GameMgr.Instance.gameState);

        // Closing the first result: the upgrade series gives free levels; quit at 503, a second start
        // goes on at 504 and gives no Attack level again.
        Engine.Run(130);
        TestEnv.Type("click continueSmallBtnGO");
        Assert.True(Player.IsFinishGuide(101));
        TestEnv.Type("click btnFullScreen");
        TestEnv.Type("click btnFullScreen");
        Relaunch();
        Guide(5, "btnFullScreen", "btnFullScreen");
        Assert.Equal(new[] { 2, 1, 2 }, new[] { 1, 2, 3 }.Select(Player.GetIntensifyLvl));

        // Round two opens with the try-use offer; closing its result opens the mission series.
        TestEnv.Type("click btnStartGame");
        Engine.Run(5);
        TestEnv.Type("click TryUsePanel/btnThanks");
        Engine.Run(140);
        TestEnv.Type("click continueSmallBtnGO");
        TestEnv.Type("click btnFullScreen");
        Assert.True(Shown<MissionPanel>());
        Guide(6, "btnFullScreen", "btnFullScreen");

        // The first crown draw.
        Player.playerData.drawData.crown = 3;
        UIMgr.ShowPanel(PanelType.DrawPanel);
        Guide(4, "btnFullScreen", "btnFullScreen", "btnFullScreen");
    }

    /// <summary>Clicks through a guide series that is showing, which then is hidden and finished.</summary>
    static void Guide(int series, params string[] clicks)
    {
        foreach (string click in clicks)
        {
            Assert.True(Shown<GuidePanel>());
            TestEnv.Type("click " + click);
        }
        Assert.False(Shown<GuidePanel>());
        Assert.True(Player.IsFinishSeriesGuide(series));
    }
}
