/*
 * Drives the main menu screen. Init wires the panel once to player data, the strengthen items and
 * the start-button guide. Show runs each time the menu opens: it sets button visibility, the
 * strengthen items, crowns, miss-coin and mission badges, and plays the slide-in tweens. The start
 * click branches on the trial round count and trial state to a trial panel, to TryUseHandle, or to
 * OnStart, which hides this panel and starts the game. Reward-video handlers grant coins or the
 * doubled coin range only in their success callbacks, and name edits are validated before being
 * written to both PlayerPrefs and the player's nickname.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using QFramework;
using MEC;

public class MainMenuPanel : BasePanel
{
    /// <summary>
    /// Assigned in Init before base.Init runs, so it holds the most recently initialised panel.
    /// </summary>
    public static MainMenuPanel Instance;
    public GameObject light;
    public GameObject selectDinosaurRedDot;
    public GameObject coinGiftBtnGO;
    public GameObject coinDoubleRangeBtnGO;
    public GameObject coinDoubleRangeActiveGO;
    public InputField inputName;
    public GameObject missionRedDot;
    public Transform strengthContainer;
    public GameObject btnMission;

    /// <summary>
    /// Filled from the children of strengthContainer in Init; its order decides each item's 1-based
    /// index in RefreshStrength and its stagger slot in Show.
    /// </summary>
    private List<StrengthenItem> strengthenItemList = new List<StrengthenItem>();
    /// <summary>
    /// Local Y of the first strengthen item, captured once in Init; every item's Show tween is
    /// measured from this single value, not from its own position.
    /// </summary>
    private float strengthenPosY;

    public Image imgCrownProgress;

    public List<Image> crowns;
    public GameObject btnStartGame;

    public GameObject btnMissCoin;
    public TMPro.TextMeshProUGUI textMissCoin;

    public GameObject objInputName;

    public GameObject objCrown;

    /// <summary>
    /// Created on first use in RefreshCrown and then reused, so every greyed crown shares one
    /// material instance.
    /// </summary>
    private Material greyMaterial;
    /// <summary>
    /// Crown slots at or beyond the crown count are greyed with one shared material; earned
    /// ones get their material cleared.
    /// </summary>
    private void RefreshCrown()
    {
        int crownNum = SingletonBase<PlayerData>.Instance.playerData.drawData.crown;
        // With 2 crowns the fill becomes (2 - 1) * 0.5 = 0.5, with all 3 it is full; with 0
        // crowns it is -0.5, which Unity clamps to 0.
        imgCrownProgress.fillAmount = (crownNum - 1) * 0.5f;

        for (int i = 0; i < crowns.Count; i++)
        {
            if (crownNum <= i)
            {
                // The shader is looked up by name only when a slot first needs greying, so a
                // player holding every crown never triggers the lookup.
                if (greyMaterial == null) greyMaterial = new Material(Shader.Find("Unlit/ImageGreyShader"));
                crowns[i].material = greyMaterial;
            }
            else
            {
                crowns[i].material = null;
            }
        }
    }

    public override void Init()
    {
        Instance = this;
        base.Init();
        // The red dot is handed to the track-point manager here rather than toggled by this panel.
        SingletonMonoBehaviour<TrackPointMgr>.Instance.RegistTrackPoint(selectDinosaurRedDot, TrackPointType.DinosaurRoot, TrackPointType.DinosaurRoot);
        TimerMgr.StartSimpletTimer(1.5f, () => { light.SetActive(true); });
        inputName.text = SingletonBase<PlayerData>.Instance.playerData.playerInfo.nickName;
        // strengthenItemList must end up with at least one item, because strengthenPosY is read
        // from index 0 below.
        Util.GetItemList<StrengthenItem>(strengthContainer, ref strengthenItemList);
        moreGameBtn.SetActive(BuildSetting.Instance.showMoreGame);
        // RefreshStrength reruns on every coin change, so upgrade markers follow the balance even
        // while the menu stays open.
        SingletonBase<PlayerData>.Instance.CoinChange += CoinChange;

        strengthenPosY = strengthenItemList[0].transform.localPosition.y;


        // The guide component is added in code with ID 101; MatchPanel.OnCloseClick calls
        // CheckGuide with the same ID when the player returns to the menu.
        var guideScript = btnStartGame.AddComponent<GuideInfoCollect>();
        guideScript.guideID = 101;
        guideScript.setActive = true;
        guideScript.Init();
    }

    public void OnMissCoinClick()
    {
        UIMgr.ShowPanel(PanelType.MissCoinPanel);
        MissCoinPanel.Instance.openType = "主界面进入";
    }

    public override void Show()
    {
        base.Show();
        // The gift button needs both the ad spot enabled and the daily gift limit not yet reached;
        // CoinGiftCallback re-evaluates the same condition after each grant.
        coinGiftBtnGO.SetActive(MonoSingletonBase<AdManager>.Instance.IsEanble(ADSpot.CoinGift) && !SingletonBase<PlayerData>.Instance.GetCoinGiftLimit());
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.MainPanel_Show);
        coinDoubleRangeBtnGO.SetActive(MonoSingletonBase<AdManager>.Instance.IsEanble(ADSpot.CoinRange));
        coinDoubleRangeActiveGO.SetActive(GameMgr.Instance.isDoubleRangeCoinRadius);

        CollectInfoEvent.SendEvent(EventType.Ui_Main);

        RefreshStrength();

        // DOMoveX with From() starts each element at x = ±1200 and slides it back to where it was
        // placed, so the resting layout comes from the scene, not from these numbers.
        btnMissCoin.transform.DOMoveX(-1200, 0.5f).From().SetDelay(0.13f);
        coinGiftBtnGO.transform.DOMoveX(1200, 0.5f).From().SetDelay(0.2f);
        btnMission.transform.DOMoveX(-1200, 0.5f).From().SetDelay(0.2f);

        var delayTime = 0f;
        // Each item rises to strengthenPosY + 350 over 0.4 s and then settles at + 320 over 0.2 s.
        // Starts are staggered by 0.08 s, so the fourth item begins at 0.24 s and finishes at 0.84
        // s.
        for (int i = 0; i < strengthenItemList.Count; i++)
        {
            Sequence sq = DOTween.Sequence();
            sq.Append(strengthenItemList[i].transform.DOLocalMoveY(strengthenPosY+ 350, 0.4f).SetEase(Ease.OutQuart));
            sq.Append(strengthenItemList[i].transform.DOLocalMoveY(strengthenPosY+ 320, 0.2f).SetEase(Ease.OutQuart));
            sq.SetDelay(delayTime);
            delayTime += 0.08f;
        }

        objInputName.transform.DOMoveX(-1200, 0.5f).From();
        objCrown.transform.DOMoveX(1200, 0.5f).From();

        RefreshMissionRedDot();

        RefreshCrown();
        RefreshMissCoin();

        
        // Runs after everything else in Show and replaces the nickname written in Init with the
        // PlayerPrefs copy, falling back to "Player" when no key exists.
        inputName.text = PlayerPrefs.GetString("PlayerName", "Player");
        
    }

    public void RefreshMissCoin()
    {
        // The button is visible only when missCoin is positive; the text is written even when the
        // button is hidden.
        btnMissCoin.SetActive(SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin>0);
        textMissCoin.text = SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin.ToString();
    }

    public override void Hide()
    {
        base.Hide();


    }

    private void CoinChange(int coin)
    {
        RefreshStrength();
    }

    public void OnDinosaurBtnClick()
    {
        Hide();
        UIMgr.ShowPanel(PanelType.DinosaurPanel);

        CameraFollow.Instance.SetCamera(CameraType.Select, false);
        CameraFollow.Instance.StartFollow();
        AudioManager.Instance.PlaySound(SoundName.Click);
    }

    /// <summary>
    /// Per panel instance, so the first-game event is sent on the first OnStart after this panel is
    /// created, not once per install.
    /// </summary>
    private bool isFirstGame = true;

    public void OnStartBtnClick()
    {
        // Worked cases with onTrial false: a count of 4 opens the trial panel for 111. With a
        // configured interval of 3, a count of 12 goes to TryUseHandle. Counts 8 and 9 start
        // directly, because 8 is not above 8 and 9 is not in the switch.
        int trialRoundCount =  SingletonBase<PlayerData>.Instance.playerData.playerInfo.trialRoundCount;
        //未开始试用
        if (SingletonBase<PlayerData>.Instance.playerData.playerInfo.onTrial == false)
        {
            int dinosourID = 0;
            switch (trialRoundCount)
            {
                case 2:
                    dinosourID = 101;
                    break;
                case 4:
                    dinosourID = 111;
                    break;
                case 6:
                    dinosourID = 121;
                    break;
            }

            // A zero ID means the count matched no fixed trial round.
            if (dinosourID > 0)
            {
                UIMgr.ShowPanel(PanelType.TryUsePanel, dinosourID);
            }
            else
            {
                //第8局之后，每隔配置的局数试用一次
                if (trialRoundCount > 8 && trialRoundCount % BuildSetting.Instance.trialRoundCount == 0)
                {
                    TryUseHandle();
                }
                else
                {
                    OnStart();
                }
            }
        }
        else
        {
            OnStart();
        }
    }

    


    /// <summary>
    /// Order matters: the menu and top bar are hidden, NPC data is prepared, and only then is the
    /// game started; the analytics events follow.
    /// </summary>
    public void OnStart()
    {
        Hide();
        UIMgr.HidePanel(PanelType.TopInfoPanel);
        GameMgr.Instance.InitNPCData();
        GameMgr.Instance.StartGame();
        AudioManager.Instance.PlaySound(SoundName.Click);
        int dinosaurID = SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId;
        // The tag is the dinosaur's name plus the last digit of its ID, so ID 32 yields the name
        // followed by "2".
        string monsterIndex = SingletonBase<SelfAnimalData>.Instance.GetName(dinosaurID) + (dinosaurID % 10);
        CollectInfoEvent.SendEvent(EventType.Use_Dinosaur, "Name", monsterIndex);
        CollectInfoEvent.SendEvent(EventType.gt_start_play, "dragon_id", dinosaurID.ToString());
        if (isFirstGame)
        {
            isFirstGame = false;
            CollectInfoEvent.SendEvent(EventType.Firstgame);
        }
        // Reset at each start so the drop manager's automatic coin count begins from zero for the
        // new round.
        MonoSingletonBase<DropManager>.Instance.autoRecycleCoinCount = 0;
    }

    /// <summary>
    /// 开始前检查玩家的恐龙解锁情况，确定是否需要试用其他恐龙，弹出试用界面
    /// </summary>
    public void TryUseHandle()
    {
        // Three intensify slots are compared against their maxima; the strengthen trial is offered
        // only when at least one slot is below max.
        int maxLv1 = SingletonBase<IntensifyData>.Instance.GetMaxLv(1);
        int maxLv2 = SingletonBase<IntensifyData>.Instance.GetMaxLv(2);
        int maxLv3 = SingletonBase<IntensifyData>.Instance.GetMaxLv(3);

        int tryStrengthLv1 = SingletonBase<PlayerData>.Instance.GetIntensifyLvl(1);
        int tryStrengthLv2 = SingletonBase<PlayerData>.Instance.GetIntensifyLvl(2);
        int tryStrengthLv3 = SingletonBase<PlayerData>.Instance.GetIntensifyLvl(3);

        //未全部满级的话 且 最大强化广告数为 2次以上 level1 level2 level3 是左铲子 右铲子 磁铁
        if (!(tryStrengthLv1 >= maxLv1 && tryStrengthLv2 >= maxLv2 && tryStrengthLv3 >= maxLv3) && 
            SingletonBase<PlayerData>.Instance.playerData.playerInfo.maxStrengthADCount >= 2)
        {
            // maxStrengthADCount is raised by one each time this method opens TryUsePanel and
            // cleared here. After two dinosaur trials, the next call can offer the strengthen
            // trial instead.
            UIMgr.ShowPanel(PanelType.TryStrengthenPanel, SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId);

            //然后 这个最大试用广告次数计数清 0
            SingletonBase<PlayerData>.Instance.playerData.playerInfo.maxStrengthADCount = 0;
        }
        else
        {
            int dinosourId;
            int round = SingletonBase<PlayerData>.Instance.playerData.playerInfo.trialRoundCount;
            PlayerData playerData = SingletonBase<PlayerData>.Instance;

            dinosourId = SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId;

            
            int id = 0;
            // isLegend flips on every pass through this branch, so calls alternate between the
            // range-based pick below and the random pick from the fixed list.
            if (!SingletonBase<PlayerData>.Instance.playerData.playerInfo.isLegend)  //试用传奇
            {
                SingletonBase<PlayerData>.Instance.playerData.playerInfo.isLegend = true;
                // Worked case: the current ID is 25 and none of 31, 32 or 33 is unlocked, so 31 is
                // offered; if any of them is unlocked, 41 is offered instead.
                if (dinosourId <= 40) //选择霸王龙，如果没有31传奇，则试用31,否则试用41
                {
                    if (playerData.IsDinosaurUnLock(31) || playerData.IsDinosaurUnLock(32) || playerData.IsDinosaurUnLock(33))
                    {
                        id = 41;
                    }
                    else
                    {
                        id = 31;
                    }
                }
                else if (dinosourId <= 70)   //选择伤齿龙， 如果没有61 则试用，否则试用71
                {
                    if (playerData.IsDinosaurUnLock(61) || playerData.IsDinosaurUnLock(62) || playerData.IsDinosaurUnLock(63))
                    {
                        id = 71;
                    }
                    else
                    {
                        id = 61;
                    }
                }
                else if (dinosourId <= 100)   //如果是三角龙，如果有三角龙传奇则试用海王龙，否则试用超级三角龙
                {
                    if (playerData.IsDinosaurUnLock(91) || playerData.IsDinosaurUnLock(92) || playerData.IsDinosaurUnLock(93))
                    {
                        id = 101;
                    }
                    else
                    {
                        id = 91;
                    }
                }
                else if (!SingletonBase<PlayerData>.Instance.playerData.playerInfo.unLockDinasours.Contains(111))   //终结恐龙
                {
                    id = 111;
                }
                else if (!SingletonBase<PlayerData>.Instance.playerData.playerInfo.unLockDinasours.Contains(121))   //超级恐龙
                {
                    id = 121;
                }
                else
                {
                    id = 0;
                    // Starting here leaves id at 0, so the panel below is skipped.
                    OnStart();//111,121
                }
            }
            else//传奇恐龙 ，把没有解锁的恐龙加到trydinolist
            {
                SingletonBase<PlayerData>.Instance.playerData.playerInfo.isLegend = false;

                // Only IDs still missing from the unlocked list stay candidates; one of them is
                // picked uniformly at random.
                List<int> idlist = new List<int>() { 101, 102,103,111,121 };
                List<int> trydinolist = new List<int>();
                for (int i = 0; i < idlist.Count; i++)
                {
                    if (!SingletonBase<PlayerData>.Instance.playerData.playerInfo.unLockDinasours.Contains(idlist[i]))
                    {
                        trydinolist.Add(idlist[i]);
                    }
                }
                //没有可以试用的恐龙
                if(trydinolist.Count<1)
                {
                id = 0;
                OnStart();
                }
                //有可试用恐龙
                if (trydinolist.Count > 0)
                {
                    
                    id = trydinolist[UnityEngine.Random.Range(0, trydinolist.Count)];
                }
                //当前使用终结或超级恐龙时无试用广告
                if (id > 0 && (SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId == 111 || SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId == 121))
                {
                    id = 0;
                    OnStart();
                }
                //不弹出相同恐龙的试用界面 
                if (SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId == id)
                {
                    id = 0;
                    OnStart();
                }
            }
            // The trial panel opens only when a non-zero ID survives all the checks, and only that
            // path raises the strengthen-offer counter.
            if (id > 0)
            {
                UIMgr.ShowPanel(PanelType.TryUsePanel, id);
                SingletonBase<PlayerData>.Instance.playerData.playerInfo.maxStrengthADCount++;
            }
        }
    }
    public void CoinGiftBtnClick()
    {
        CoinGiftAD();
        CollectInfoEvent.SendEvent(EventType.AD_CoinGift, new string[] { "Item", "主界面主动点击" });
    }
    public void CoinGiftAD()
    {
        // Coins are granted only inside CoinGiftCallback on success; a failed or skipped ad
        // returns there without changes.
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.CoinGift, CoinGiftCallback);
        // The no-ad offer opens in the same click whenever payment is enabled and no-ads has not
        // been bought, whatever the ad's outcome.
        if(BuildSetting.Instance.payEnable && !SingletonBase<PlayerData>.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel);
        }
    }

    private void CoinGiftCallback(bool isSucess)
    {
        Debug.Log("CoinGiftCallback " + isSucess);
        if (!isSucess)
        {
            return;
        }

        PlayerInfoParam playerInfo = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
        // The grant and its effect both use coinGiftCount, and the counter is raised before the
        // button's visibility is re-evaluated, so the button hides on the grant that reaches the
        // limit.
        SingletonBase<PlayerData>.Instance.Coin += (BuildSetting.Instance.coinGiftCount);
        AddCoinEffect.Instance.PlayCoinAdd(BuildSetting.Instance.coinGiftCount);
        
        SingletonBase<PlayerData>.Instance.AddCoinGiftCount();
        coinGiftBtnGO.SetActive(MonoSingletonBase<AdManager>.Instance.IsEanble(ADSpot.CoinGift) && !SingletonBase<PlayerData>.Instance.GetCoinGiftLimit());

        CollectInfoEvent.SendEvent(EventType.gt_get_coins, "coin_num", BuildSetting.Instance.coinGiftCount.ToString(), "method", "主界面金币礼包", "coin_left", playerInfo.coin.ToString());
    }

    public void CoinDoubleRangeOnClick()
    {
        // Once the doubled range is active, the click returns before any ad is requested, so it
        // cannot be bought twice per GameMgr state.
        if (GameMgr.Instance.isDoubleRangeCoinRadius)
        {
            return;
        }

        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.CoinRange, (bool isSuccess) =>
        {
            if (!isSuccess)
            {
                return;
            }
            // The flag is set only on a successful ad; the active marker and the character effect
            // are refreshed from it right away.
            GameMgr.Instance.isDoubleRangeCoinRadius = true;
            coinDoubleRangeActiveGO.SetActive(GameMgr.Instance.isDoubleRangeCoinRadius);
            CharacterMgr.Instance.CheckDoubleRangeCoinEff();
        });

        if (BuildSetting.Instance.payEnable && !SingletonBase<PlayerData>.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel);
        }
    }

    public void OnNameEndEditChanged()
    {
        string input = inputName.text;
        Debug.Log("OnNameEndEditChanged " + input);
        // The three checks run in order, and each failure shows a tip and restores the stored
        // nickname. The length limit accepts 14 UTF-16 characters and rejects 15.
        if (string.IsNullOrEmpty(input))
        {
            TipsTool.Instance.ShowTip(SingletonBase<LanguageData>.Instance.GetText("NameEmpty"));
            inputName.text = SingletonBase<PlayerData>.Instance.playerData.playerInfo.nickName;
            return;
        }

        if (input.Length > 14)
        {
            TipsTool.Instance.ShowTip(SingletonBase<LanguageData>.Instance.GetText("NameTooLong"));
            inputName.text = SingletonBase<PlayerData>.Instance.playerData.playerInfo.nickName;
            return;
        }

        if (!SingletonBase<SensitiveWordData>.Instance.isVaild(input))
        {
            TipsTool.Instance.ShowTip(SingletonBase<LanguageData>.Instance.GetText("NameSensitive"));
            inputName.text = SingletonBase<PlayerData>.Instance.playerData.playerInfo.nickName;
            return;
        }

        // A name that passes is written to PlayerPrefs, which Show reads back, and to the saved
        // player nickname.
        PlayerPrefs.SetString("PlayerName", inputName.text);
        SingletonBase<PlayerData>.Instance.playerData.playerInfo.nickName = inputName.text;
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    public void OnMissionBtnClick()
    {
        UIMgr.ShowPanel(PanelType.MissionPanel);
    }

    public void RefreshMissionRedDot()
    {
        bool showRedDot = MonoSingletonBase<MissionMgr>.Instance.CheckMissionFinish();
        missionRedDot.SetActive(showRedDot);
    }

    public void RefreshStrength()
    {
        for (int i = 0; i < strengthenItemList.Count; i++)
        {
            // Items receive 1-based indices, so the first list entry gets 1.
            int curIndex = i + 1;
            strengthenItemList[i].SetData(curIndex);
        }
        IntensifyParam intensifyData = SingletonBase<PlayerData>.Instance.playerData.intensifyData;
        // Items whose upgrade price exceeds the current coin balance get SetUpgrade(true), but
        // only while ads are enabled and the ad-upgrade count is below the configured cap.
        if (BuildSetting.Instance.adEnable && intensifyData.strengthAdPlayCount < BuildSetting.Instance.MaxStrengthAdCount)
        {
            for (int i = 0; i < strengthenItemList.Count; i++)
            {
                if (strengthenItemList[i].CheckUpgradeCoin() > SingletonBase<PlayerData>.Instance.Coin)
                {
                    strengthenItemList[i].SetUpgrade(true);
                }
            }
        }
    }

    /// <summary>
    /// Unlike SetData, this takes the 0-based list index.
    /// </summary>
    public void GuideUpgradeStrengthByIndex(int index)
    {
        strengthenItemList[index].UpgradeByGuide();
    }

    public void RefreshByGuide(bool showAdIcon)
    {
        foreach(var itemCell in strengthenItemList)
        {
            itemCell.RefreshByGuide(showAdIcon);
        }
    }

    public GameObject moreGameBtn;

    public void OPPOMoreGameOnclick()
    {
        MonoSingletonBase<PlatformSetting>.Instance.MoreGame();
    }

    /// <summary>
    /// The random name skips the validation in OnNameEndEditChanged and is saved to both
    /// PlayerPrefs and the nickname.
    /// </summary>
    public void GetPlayerRandomName()
    {
        string randomName = SingletonBase<AINameData>.Instance.GetRandomName();
        inputName.text = randomName;
        PlayerPrefs.SetString("PlayerName", randomName);
        SingletonBase<PlayerData>.Instance.playerData.playerInfo.nickName = inputName.text;
        SingletonBase<PlayerData>.Instance.SaveData();
    }
}
