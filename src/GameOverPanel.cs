/*
 * Runs the end-of-round results screen. Show opens it and calls ShowResult, which ranks every
 * racer by score. ShowResult then calls SetData, which settles score, coins, mission progress and
 * win or loss streaks into the saved player data. After that it slides in the ranking rows, picks
 * the ad or no-ad timeline and advances the crown progress. The public animation methods read the
 * isHighScore, addCoinTriggerArr, destroyCount and addCoin fields that SetData leaves behind, so
 * they must run after Show. Closing through OnHideBtnClick returns to the main menu and may open
 * follow-up panels.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class GameOverPanel : BasePanel
{
    public static GameOverPanel Instance;
    public GameObject imgHighScore;
    public Text scoreScaleTxt;
    public TextMeshProUGUI scoreTxt;
    public TextMeshProUGUI coinTxt;
    public ShowDinosaurModel showDinasour;

    public Transform coinAddItemContainer;
    public Transform coinImgTranform;
    public GameObject doubleRewardBtnGo;
    public GameObject continueBigBtnGO;
    public GameObject continueSmallBtnGO;
    public List<CoinAddItem> coinAddItemList = new List<CoinAddItem>();

    public PlayableAsset adPlayalble;
    public PlayableAsset noAdPlayable;
    PlayableDirector playableDirector;
    /// <summary>
    /// One flag per AddCoinType, indexed by the enum's value. A const can be read here even though
    /// it is declared below, and its value of 3 matches the three enum members.
    /// </summary>
    private bool[] addCoinTriggerArr = new bool[AddCoinTypeCount];
    public const int AddCoinTypeCount = 3;

    /// <summary>
    /// Copy of this round's destroy count, kept for the Destory bonus text in SetCoinAddItem.
    /// </summary>
    private int destroyCount;
    private bool isHighScore;
    SpawnPool pool;
    /// <summary>
    /// Coins paid out for this round after every multiplier. DoubleClickAwardCallback pays the same
    /// amount a second time.
    /// </summary>
    private int addCoin;
    /// <summary>
    /// Written in SetData but not read anywhere in this class.
    /// </summary>
    private int addScore;
    public GameObject imgCaiDai;
    public RawImage imgModel;
    public GameObject rankItemContent;
    public List<GameOverRankItem> rankItems;
    public Image imgWin;

    /// <summary>
    /// Set by ShowResult from the ranking before SetData reads it for missions and win/fail
    /// streaks.
    /// </summary>
    int selfRank = 1;
    public enum AddCoinType
    {
        /// <summary>
        /// 破纪录
        /// </summary>
        NewRecord,
        /// <summary>
        /// 顶级动物
        /// </summary>
        Biggest,
        /// <summary>
        /// 破坏
        /// </summary>
        Destory,
    }
    public Image imgCrownProgress;
    public List<Image> crowns;
    public GameObject bgCrown;
    Image[] imgCrowns;
    /// <summary>
    /// Builds eight ranking rows once under rankItemContent and sets the crown images fully
    /// transparent, so they can fade in later.
    /// </summary>
    public override void Init()
    {
        Instance = this;
        base.Init();
        // coinAddItemList is filled from the container's children. ShowCoinAddItem indexes it by
        // AddCoinType, so it needs at least three entries in enum order.
        Util.GetItemList(coinAddItemContainer, ref coinAddItemList);
        pool = PoolManager.Pools["GamePSPool"];
        playableDirector = GetComponent<PlayableDirector>();
        #region 排行榜相关
        rankItems = new List<GameOverRankItem>();
        for (int i = 0; i < 8; i++)
        {
            var rankItemTransform = ResourcesManager.Instance.LoadUIItem("GameOverRankItem").GetComponent<RectTransform>();
            rankItemTransform.SetParent(rankItemContent.transform);
            rankItemTransform.localPosition = Vector3.zero;
            rankItems.Add(rankItemTransform.GetComponent<GameOverRankItem>());
        }
        #endregion
        imgCrowns = bgCrown.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgCrowns.Length; i++)
        {
            // A zero-length tween sets alpha to 0 at once. ShowResult later fades the crowns back
            // in.
            imgCrowns[i].DOColor(new Color(1, 1, 1, 0), 0);
        }
    }
    private void ResetBoolArr(bool[] boolArr)
    {
        for (int i = 0; i < boolArr.Length; i++)
        {
            boolArr[i] = false;
        }
    }

    public void OnHideBtnClick()
    {
        // The scene ad comes once playGameEndAd rounds have passed without a watched ad.
        if (SingletonBase<PlayerData>.Instance.playerData.playerInfo.noAdPlay >= BuildSetting.Instance.playGameEndAd)
            AdManager.Instance.ShowAD(ADType.SceneVideoAD, ADSpot.GameEndAd, null,false);
        CloseCurPanel();
    }

    /// <summary>
    /// Leaves the results screen for the main menu, then runs guide checks keyed to
    /// trialRoundCount: guide 501 on the 2nd trial round and 601 on the 3rd.
    /// </summary>
    private void CloseCurPanel()
    {
        Hide();
        SingletonBase<PlayerData>.Instance.FinishGuide(101);
        //显示首页
        UIMgr.ShowPanel(PanelType.MainMenuPanel);
        DinosaurPanel.Instance.RefreshAllItem();
        AudioManager.Instance.PlaySound(SoundName.Click);
        TopInfoPanel.Instance.PlayeCoinAnimation(CoinFlyAnimType.GameOver);
        TopInfoPanel.Instance.ShowUIAnim();
        MonoSingletonBase<GuideEvent>.Instance.CheckGuide(501, SingletonBase<PlayerData>.Instance.playerData.playerInfo.trialRoundCount == 2, () =>
        {
            MainMenuPanel.Instance.RefreshByGuide(false);
        });
        MonoSingletonBase<GuideEvent>.Instance.CheckGuide(601, SingletonBase<PlayerData>.Instance.playerData.playerInfo.trialRoundCount == 3);
        // The missed-coin popup needs more than 100 missed coins and a trialRoundCount divisible
        // by 3. A count of 0 also passes the modulo test.
        if (SingletonBase<PlayerData>.Instance.playerData.playerInfo.missCoin>100&&
            SingletonBase<PlayerData>.Instance.playerData.playerInfo.trialRoundCount % 3 == 0)
        {
            UIMgr.ShowPanel(PanelType.MissCoinPanel);
            MissCoinPanel.Instance.openType = "弹窗进入";
        }
    }

    /// <summary>
    /// Undoes what Show changed: shadow quality, the camera follower and fog. It also hides the
    /// ranking and returns the crowns to transparent for the next showing.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        rankItemContent.gameObject.SetActive(false);
        GameMgr.Instance.SetDefaultShadowQuality();
        imgCaiDai.gameObject.SetActive(false);
        DinosaurPanel.Instance.ResetTryUse();
        TopInfoPanel.Instance.Reset();
        CameraFollow.Instance.gameObject.SetActive(true);
        RenderSettings.fog = true;
        for (int i = 0; i < imgCrowns.Length; i++)
        {
            imgCrowns[i].DOColor(new Color(1, 1, 1, 0), 0);
        }
    }

    /// <summary>
    /// Fog is turned off and the follow camera disabled while the showcase model is on screen. Hide
    /// turns both back on.
    /// </summary>
    public override void Show()
    {
        base.Show();
        RenderSettings.fog = false;
        imgHighScore.gameObject.SetActive(false);
        doubleRewardBtnGo.SetActive(false);
        continueBigBtnGO.SetActive(false);
        showDinasour.gameObject.SetActive(true);
        imgModel.gameObject.SetActive(true);

        // ShowDinosaurModel loads a new prefab only when the id differs from the last one shown,
        // so repeating a dinosaur reuses its model.
        showDinasour.LoadModel(GameMgr.Instance.dinasourId);
        showDinasour.animatorMgr.Yell();
        imgModel.gameObject.SetActive(true);
        GameMgr.Instance.SetHighShadowQuality();

        // The decoration appears 0.45 s after the panel opens.
        TimerMgr.StartSimpletTimer(0.45f, () =>
        {
            imgCaiDai.gameObject.SetActive(true);
        });
        CameraFollow.Instance.gameObject.SetActive(false);

        ShowResult();

        if (BuildSetting.Instance.adChannel == AdChannelsType.VIVO)//VIVO主动推送积分墙广告
        {
            if (!BuildSetting.Instance.showRedGift)
            {
                ADInterface.Instance.SendADEvent(ADType.CPAD, ADSpot.GameOverPanel_SHow);
            }
        }
        CollectInfoEvent.SendEvent(EventType.Ui_End);
    }
    /// <summary>
    /// Forces the ranking layout to rebuild right after the rows are enabled. The rows' local
    /// positions are then current before they are tweened. The yield only ends the coroutine at
    /// frame end.
    /// </summary>
    private IEnumerator UpdateLayout(RectTransform rect)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Order matters here. selfRank has to be found before SetData, which reads it, and
    /// GameMgr.ResetGame is only called after the ranking and SetData have read this round's data.
    /// </summary>
    private void ShowResult()
    {
        for (int i = 0; i < imgCrowns.Length; i++)
        {
            // Crowns fade from the transparent state set in Init or Hide to opaque over 0.6 s,
            // starting 0.5 s in.
            imgCrowns[i].DOColor(new Color(1, 1, 1, 1), 0.6f).SetDelay(0.5f);
        }
        #region 排行榜相关
        float delay = 0;
        // A copy is sorted so GameMgr's own list order stays unchanged. The sort is descending, so
        // index 0 is the highest score.
        var dinosourList = new List<DinosaurControllerBase>(GameMgr.Instance.dinosourList);
        dinosourList.Sort((a, b) => b.ScoreCount.CompareTo(a.ScoreCount));

        for (int i = 0; i < dinosourList.Count; i++)
        {
            // ctlId 0 marks the player's own dinosaur. If it is not in the list, selfRank keeps
            // its previous value.
            if (dinosourList[i].infoData.ctlId == 0)
            {
                selfRank = i + 1;
            }
            // Each racer fills the row of the same index, and only eight rows exist. A ninth racer
            // would index past rankItems.
            rankItems[i].Init(dinosourList[i], i + 1);
        }
        SetData();

        // Builds a localization key from the rank, for example rank 2 gives "zi-2m". The localized
        // text is then used as the sprite name in the UI atlas.
        string rankImageKey = "zi-" + selfRank + "m";
        string spriteName = SingletonBase<LanguageData>.Instance.GetText(rankImageKey);
        Debug.Log(rankImageKey + "  " + spriteName);
        imgWin.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas,spriteName );
        // After 3.2 s the model view gives way to the ranking list.
        TimerMgr.StartSimpletTimer(3.2f, () =>
        {
            for (int i = 0; i < coinAddItemList.Count; i++)
            {
                coinAddItemList[i].gameObject.SetActive(false);
            }
            imgModel.gameObject.SetActive(false);
            showDinasour.gameObject.SetActive(false);
            rankItemContent.gameObject.SetActive(true);
            StartCoroutine(UpdateLayout(rankItemContent.GetComponent<RectTransform>()));
            for (int i = 0; i < rankItems.Count; i++)
            {
                // Each row slides 1200 units to the right, and each row's duration is 0.15 s
                // longer than the one before. Row 0 takes 0.4 s, row 1 0.55 s, row 2 0.7 s, so the
                // rows arrive one after another.
                rankItems[i].transform.DOLocalMoveX(rankItems[i].transform.localPosition.x + 1200, 0.4f + delay).SetDelay(0);
                delay += 0.15f;
            }
        });
        #endregion
        // When the double-reward ad is available, the double button is shown with the ad timeline.
        // Otherwise the big continue button is shown with the plain timeline.
        bool adEanble = AdManager.Instance.IsEanble(ADSpot.DoubleReward);
        doubleRewardBtnGo.SetActive(adEanble);
        continueBigBtnGO.SetActive(!adEanble);
        continueSmallBtnGO.SetActive(true);
        if (adEanble)
        {
            playableDirector.Play(adPlayalble);
        }
        else
        {
            playableDirector.Play(noAdPlayable);
        }
        GameMgr.Instance.ResetGame();
        RefreshCrown();
    }

    /// <summary>
    /// Settles the round into PlayerInfoParam. It records the score, works out the coin multiplier,
    /// pays coins, and updates play counts, destroy records and missions. It updates win/fail
    /// streaks from selfRank and sends the analytics events.
    /// </summary>
    private void SetData()
    {
        // Flags from the previous round are cleared, so ShowCoinAddItem only lists bonuses earned
        // this time.
        ResetBoolArr(addCoinTriggerArr);
        PlayerInfoParam playerData = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
        //金币结算 分值倍率
        float scale = 1;
        int score = CharacterMgr.Instance.ScoreCount;
        if (CharacterMgr.Instance.ScoreCount > playerData.highScore)
        {
            playerData.highScore = CharacterMgr.Instance.ScoreCount;
            isHighScore = true;
            // Each bonus adds to one shared multiplier. With 100 coins, a new record (+0.5), max
            // level (+0.5) and a destroy bonus that returns 0.3, scale is 2.3 and the payout is
            // 230.
            scale += 0.5f;
            addCoinTriggerArr[(int)AddCoinType.NewRecord] = true;
        }
        else
        {
            isHighScore = false;
        }
        scoreTxt.text = score.ToString();
        scoreScaleTxt.text = "X" + playerData.scoreScale;

        playerData.score += score;
        addScore = score;
        // This local shadows the addCoin field. The field is assigned from it once the multiplier
        // has been applied.
        int addCoin = CharacterMgr.Instance.CoinCount;
        if (CharacterMgr.Instance.dinosaurMove.level >= SingletonBase<DinosaurLevelData>.Instance.GetMaxLevel())
        {
            scale += 0.5f;
            addCoinTriggerArr[(int)AddCoinType.Biggest] = true;
        }
        float extraCoin = DataProperyTool.GetDestoryAddCoin(CharacterMgr.Instance.DestroyCount);
        scale += extraCoin;
        if (extraCoin > 0)
        {
            addCoinTriggerArr[(int)AddCoinType.Destory] = true;
        }
        // The cast truncates: 101 coins at scale 1.5 give 151, not 151.5.
        addCoin = (int)(addCoin * scale);
        //金币倍率
        this.addCoin = addCoin;
        SingletonBase<PlayerData>.Instance.Coin += addCoin;
        coinTxt.text = addCoin.ToString();

        //总游戏场次
        destroyCount = CharacterMgr.Instance.DestroyCount;
        playerData.play++;
        // noAdPlay counts toward the playGameEndAd threshold checked in OnHideBtnClick.
        playerData.noAdPlay++;
        if (CharacterMgr.Instance.DestroyCount > playerData.roundDestroy)
        {
            playerData.roundDestroy = CharacterMgr.Instance.DestroyCount;
        }
        playerData.allDestroy += CharacterMgr.Instance.DestroyCount;
        Debug.Log("本回合摧毁物体数量:" + CharacterMgr.Instance.DestroyCount);
        //检测自我挑战
        MonoSingletonBase<MissionMgr>.Instance.CheckMission(MissionType.SingleDestroy, CharacterMgr.Instance.DestroyCount, false);
        //摧毁物体数量
        MonoSingletonBase<MissionMgr>.Instance.CheckMission(MissionType.TotalDestroy, CharacterMgr.Instance.DestroyCount);
        MonoSingletonBase<MissionMgr>.Instance.CheckMission(MissionType.PlayGame, 1);
        // Ranks 1 to 3 progress the Top mission. Only rank 1 extends the win streak, and any other
        // rank resets it and extends the fail streak.
        if (selfRank <= 3)
        {
            MonoSingletonBase<MissionMgr>.Instance.CheckMission(MissionType.Top, 1);
        }
        if (selfRank == 1)
        {
            playerData.continueWin += 1;
            playerData.continueFail = 0;
            CollectInfoEvent.SendEvent(EventType.Game_ConsecutiveWin, "count", "+" + playerData.continueWin);
        }
        else
        {
            playerData.continueFail += 1;
            playerData.continueWin = 0;
            CollectInfoEvent.SendEvent(EventType.Game_ConsecutiveWin, "count", "-" + playerData.continueFail);
        }
        CollectInfoEvent.SendEvent(EventType.Game_Ranking, "Rank", selfRank.ToString());
        CollectInfoEvent.SendEvent(EventType.gt_end_play, "dragon_id", playerData.dinasourId.ToString(), "rank", selfRank.ToString());
        CollectInfoEvent.SendEvent(EventType.gt_get_coins,
            "coin_num", addCoin.ToString(), "method", "游戏结算金币", "coin_left", playerData.coin.ToString());
        if (CharacterMgr.Instance.dinosaurMove.IsMaxLevel())
        {
            int dinId = CharacterMgr.Instance.dinasourId;
            CollectInfoEvent.SendEvent(EventType.LargestSize, "Name", SingletonBase<SelfAnimalData>.Instance.GetName(dinId) + dinId);
        }
        SingletonBase<PlayerData>.Instance.playerData.playerInfo.adTryStrengthen = false;
    }


    /// <summary>
    /// 额外金币
    /// </summary>
    public void ShowCoinAddItem()
    {
        // Shows one line per earned bonus and stacks them 100 units apart. Each line slides in
        // from x = 1500, and each later line waits 0.2 s more.
        List<CoinAddItem> addItemList = new List<CoinAddItem>();
        for (int i = 0; i < addCoinTriggerArr.Length; i++)
        {
            var item = coinAddItemList[i];
            if (addCoinTriggerArr[i])
            {
                SetCoinAddItem(item, (AddCoinType)i);
                item.gameObject.SetActive(true);
                addItemList.Add(item);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < addItemList.Count; i++)
        {
            var itemTran = addItemList[i].transform;
            itemTran.localPosition = new Vector3(1500, -i * 100, 0);
            itemTran.DOLocalMove(new Vector3(0, -i * 100, 0), 0.3f).SetDelay(i * 0.2f);
        }
    }

    private void SetCoinAddItem(CoinAddItem item, AddCoinType addType)
    {
        switch (addType)
        {
            case AddCoinType.Biggest:
                item.SetData(SingletonBase<LanguageData>.Instance.GetText("EndBiggest"));
                break;
            case AddCoinType.NewRecord:
                item.SetData(SingletonBase<LanguageData>.Instance.GetText("EndNewRecord"));
                break;
            case AddCoinType.Destory:
                // The text shows the total destroy multiplier, 1 plus the bonus. A bonus of 0.3
                // reads as 1.3.
                float extraCoin = 1 + DataProperyTool.GetDestoryAddCoin(destroyCount);
                item.SetData(string.Format(SingletonBase<LanguageData>.Instance.GetText("EndDestory"), destroyCount, extraCoin));
                break;
        }
    }

    /// <summary>
    /// Only runs when SetData set a new high score. The badge jumps to double size in 0.15 s, then
    /// settles back to normal over 0.5 s.
    /// </summary>
    public void ShowHighScoreAnimation()
    {
        if (!isHighScore)
            return;
        imgHighScore.gameObject.SetActive(true);
        Transform hightSCeoreTran = imgHighScore.transform;
        Sequence hightSeq = DOTween.Sequence();
        hightSeq.Append(hightSCeoreTran.DOScale(2, 0.15f));
        hightSeq.Append(hightSCeoreTran.DOScale(Vector3.one, 0.5f));
    }

    /// <summary>
    /// Spawns eight pooled coin images at random spots within ±80 units of a point 160 units above
    /// the coin icon. Each grows to 0.8 scale, then flies to the icon.
    /// </summary>
    public void PlayeCoinAnimation()
    {
        int coinCount = 8;
        float distance = 80;
        Vector3 spreadCenter = coinImgTranform.localPosition + Vector3.up * 160;
        for (int i = 0; i < coinCount; i++)
        {
            Transform coinTran = pool.Spawn("CoinImg");
            coinTran.SetParent(coinImgTranform.parent);
            coinTran.SetAsFirstSibling();
            Vector3 startPos = spreadCenter + new Vector3(Random.Range(-distance, distance), Random.Range(-distance, distance));
            coinTran.localPosition = startPos;
            // The coin starts at zero scale, so it is invisible until its first tween grows it.
            coinTran.localScale = Vector3.zero;
            Sequence seq = DOTween.Sequence();
            seq.Append(coinTran.DOScale(0.8f, Random.Range(0.2f, 0.5f)));
            seq.Append(coinTran.DOMove(coinImgTranform.position, 0.4f));
            seq.OnComplete(() =>
            {
                pool.Despawn(coinTran);
                // Reparenting to the pool's transform takes the despawned coin out of this panel's
                // hierarchy.
                coinTran.SetParent(this.pool.transform);
            });
            // Called once per coin, so eight overlapping pulses start on the icon. The 0.9 s delay
            // matches the longest arrival: up to 0.5 s of growth plus 0.4 s of flight.
            PlayCoinScaleAnimation();
        }
    }
    private void PlayCoinScaleAnimation()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(coinImgTranform.DOScale(1.6f, 0.1f).SetDelay(0.9f));
        seq.Append(coinImgTranform.DOScale(1, 0.2f));
    }
    /// <summary>
    /// The timeline stops as soon as the ad is requested. The no-ad offer panel opens only when
    /// payments are enabled and the player has not bought it.
    /// </summary>
    public void OnDoubleClickAward()
    {
        AudioManager.Instance.PlaySound(SoundName.Click);
        //广告类型 激励视频
        AdManager.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.DoubleReward, DoubleClickAwardCallback,false);
        playableDirector.Stop();
        if (BuildSetting.Instance.payEnable && !SingletonBase<PlayerData>.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel);
        }
    }


    /// <summary>
    /// Pays the round's addCoin a second time, so the total matches the doubled number the counter
    /// tweens to. For example, 230 is paid again and the text counts from 0 to 460 over 0.8 s. The
    /// buttons change so the player can only continue.
    /// </summary>
    public void DoubleClickAwardCallback(bool isSuccess)
    {
        if (!isSuccess)
            return;
        doubleRewardBtnGo.SetActive(false);
        continueSmallBtnGO.SetActive(false);
        continueBigBtnGO.SetActive(true);

        PlayerInfoParam playerData = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
        SingletonBase<PlayerData>.Instance.Coin += addCoin;
        CollectInfoEvent.SendEvent(EventType.gt_get_coins,
                 "coin_num", addCoin.ToString(), "method", "结算界面双倍金币", "coin_left", playerData.coin.ToString());
        AddCoinEffect.Instance.PlayCoinAdd(addCoin);
        DOTween.To((value) =>
        {
            coinTxt.text = ((int)value).ToString();
        }, 0, addCoin * 2, 0.8f);
        Sequence seq = DOTween.Sequence();
        seq.Append(coinTxt.transform.DOScale(2, 0.1f));
        seq.Append(coinTxt.transform.DOScale(1, 0.2f));
    }

    /// <summary>
    /// Opens the double-coin panel every playerAdInterval completed rounds. With an interval of 5
    /// it opens after rounds 5, 10 and so on. play is counted in SetData.
    /// </summary>
    public void ShowDoubleCoin()
    {
        if (!BuildSetting.Instance.adEnable)
            return;
        var data = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
        if (data.play > 0 && data.play % BuildSetting.Instance.playerAdInterval == 0)
        {
            Debug.Log("双倍金币");
            UIMgr.ShowPanel(PanelType.DoubleCoinPanel);
        }
    }
    /// <summary>
    /// Made once, and shared by the crowns not yet earned.
    /// </summary>
    private Material greyMaterial;
    /// <summary>
    /// Moves the crown counter, which is capped at 3. Winning (rank 1) below the cap earns one
    /// crown, and the new crown is revealed 2 s in. Earning the third opens the draw panel 4 s
    /// later. A count already at 3 or more opens it after 6 s without a reveal.
    /// </summary>
    void RefreshCrown()
    {
        var data = SingletonBase<PlayerData>.Instance.playerData.drawData;
        int oldCrownCount = data.crown;
        int curCrownCount = data.crown;
        if (selfRank == 1&&data.crown<3)
        {
            SingletonBase<PlayerData>.Instance.playerData.drawData.crown++;
            curCrownCount = SingletonBase<PlayerData>.Instance.playerData.drawData.crown;
        }
        for (int i = 0; i < crowns.Count; i++)
        {
            // Crowns not yet earned get the grey material.
            if (oldCrownCount <= i)
            {
                imgCrownProgress.fillAmount = (oldCrownCount-1)* 0.5f;
                if (greyMaterial == null) greyMaterial = new Material(Shader.Find("Unlit/ImageGreyShader"));
                crowns[i].material = greyMaterial;
            }
        }

        if (curCrownCount > oldCrownCount && curCrownCount <= 3)
        {
            imgCrownProgress.DOFillAmount(oldCrownCount * 0.5f, (curCrownCount - oldCrownCount) * 0.5f).OnComplete(() =>
            {
                // Setting the material to null returns the image to the default UI material, so
                // the earned crown shows in colour.
                crowns[curCrownCount - 1].material = null;
                Sequence seq = DOTween.Sequence();
                seq.Append(crowns[curCrownCount - 1].transform.DOScale(new Vector3(1.55f, 1.55f, 1), 0.09f));
                seq.Append(crowns[curCrownCount - 1].transform.DOScale(Vector3.one, 0.2f));
                if (curCrownCount > 2)
                {
                    //金币抽奖
                    TimerMgr.StartSimpletTimer(4, () =>
                     {
                         UIMgr.ShowPanel(PanelType.DrawPanel);
                     });
                }
            }).SetDelay(2);
        }
        else if (curCrownCount >= 3)
        {
            TimerMgr.StartSimpletTimer(6, () =>
             {
                 UIMgr.ShowPanel(PanelType.DrawPanel);
             });
        }
    }
}
