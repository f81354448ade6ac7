/*
 * Runs a prize draw panel that spends crowns. Init caches the prize table, the pool and the layout
 * once. Show rebuilds the award list for that showing, picks the highest-priority best award not
 * yet won, and refreshes the crowns. Each DrawClick draws from awards by weight, may force the
 * best award after enough misses, hands the result to a callback, removes it from the list and
 * calls Refresh. Refresh greys crowns by the current crown count and flies a pooled crown icon
 * toward the clicked item. Watching a reward ad sets crowns to three and adds prizes that need an
 * ad.
 */
using DG.Tweening;
using PathologicalGames;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DrawPanel : BasePanel
{
    /// <summary>
    /// Set in Init, so it is null until the panel has been initialised.
    /// </summary>
    public static DrawPanel Instance;
    
    /// <summary>
    /// Every prize row from DrawData, built once in InitAwardData and kept across showings; its
    /// getBestAward flags are reloaded after a best award is won.
    /// </summary>
    private List<DrawDataParam> drawDataParams = new List<DrawDataParam>();

    /// <summary>
    /// Prizes still drawable in the current showing: Show rebuilds it, the ad reward extends it,
    /// and each draw removes one, so no prize repeats within a showing.
    /// </summary>
    private List<DrawDataParam> awards = new List<DrawDataParam>();

    public GameObject objNoCrown;

    public GameObject continueBigBtnGO;

    public GameObject objNoThanks;

    public GameObject objCrownInfo;

    public Button btnADCrown;

    public List<Image> crowns;

    public TextMeshProUGUI textOpen;

    /// <summary>
    /// 超级大奖
    /// </summary>
    public GameObject objBestAward;

    public Image imgBestAward;

    /// <summary>
    /// 抽奖内容
    /// </summary>
    public GameObject DrawItemContent;
    public GameObject objDrawItemContentBG;
    /// <summary>
    /// Base positions captured in Init, so the 130-unit shift in Show starts from a fixed origin
    /// and does not build up over showings.
    /// </summary>
    private Vector3 DrawItemContentPos;
    private Vector3 objDrawItemContentBGPos;

    private DrawItem[] drawItems;

    /// <summary>
    /// 是否使用过超额时间
    /// true:继续
    /// false:未使用
    /// </summary>
    private bool isUseExtraTime;

    /// <summary>
    /// 超级大奖
    /// </summary>
    private DrawDataParam bestAward = null;

    /// <summary>
    /// 是否已获得超级大奖
    /// </summary>
    private bool getBestAward = false;

    private SpawnPool pool;

    /// <summary>
    /// 看视频广告领取额外王冠
    /// </summary>
    public void OnBtnADCrownClick()
    {
        // The granting happens inside the ad callback, so nothing changes when isSuccess is false.
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.CrownDraw, (isSuccess) =>
        {
            if (isSuccess)
            {
                // Crowns are set to 3, not added to.
                SingletonBase<PlayerData>.Instance.playerData.drawData.crown = 3;
                isUseExtraTime = true;

                for (int i = 0; i < drawDataParams.Count; i++)
                {
                    // Adds only prizes that need an ad and are not best awards, which are the ones
                    // Show left out.
                    if (drawDataParams[i].awardCondition == AwardCondition.AD && drawDataParams[i].bestSquence < 1)
                    {
                        awards.Add(drawDataParams[i]);
                    }
                }
                //先检查bestAward是否为空
                if (bestAward == null)
                {
                    // bestAward may be null here, so it is looked up again before deciding whether
                    // to add it.
                    CheckBestAward();
                }
                //检查awards是否已经包含最优奖品
                if (bestAward != null
                    && !IsContainBestAward() && !getBestAward)
                {
                    // The best award joins the pool at most once, and not at all if it was already
                    // won during this showing.
                    awards.Add(bestAward);
                }

                // Refresh with no item updates buttons and crown tints without spawning a flying
                // crown.
                Refresh();
            }
        });
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void OnBtnClockClick()
    {
        Hide();
    }

    /// <summary>
    /// True when any remaining prize has a positive bestSquence, which is how best awards are
    /// marked throughout this class.
    /// </summary>
    bool IsContainBestAward()
    {
        for (int i = 0; i < awards.Count; i++)
        {
            if (awards[i].bestSquence > 0)
            {
                return true;
            }
        }
        return false;
    }

    #region 实现基类

    /// <summary>
    /// Must run before Show or DrawClick, because they use pool, drawItems and drawDataParams set
    /// here; a pool named GamePSPool must exist in PoolManager.
    /// </summary>
    public override void Init()
    {
        Instance = this;
        base.Init();

        pool = PoolManager.Pools["GamePSPool"];
        // GetComponentsInChildren without includeInactive collects only active DrawItems, nested
        // ones included.
        drawItems = DrawItemContent.GetComponentsInChildren<DrawItem>();
        DrawItemContentPos = DrawItemContent.transform.localPosition;
        objDrawItemContentBGPos = objDrawItemContentBG.transform.localPosition;

        InitAwardData();
    }

    /// <summary>
    /// 初始化奖品
    /// </summary>
    private void InitAwardData()
    {
        DrawData drawData = SingletonBase<DrawData>.Instance;
        List<string> ids = drawData.GetIDList();
        for (int i = 0; i < ids.Count; i++)
        {
            // int.Parse throws on an id that is not a plain integer, stopping Init; each row keeps
            // both the string id and the int id.
            int id = int.Parse(ids[i]);
            DrawDataParam param = new DrawDataParam();
            param.id = ids[i];
            param.int_id = id;
            param.Name = drawData.GetName(id);
            param.awardID = drawData.GetAwardID(id);
            param.awardCount = drawData.GetAwardCount(id);
            param.weight = drawData.GetWeight(id);
            param.awardCondition = drawData.GetAwardCondition(id);
            param.bestSquence = drawData.GetBestSequence(id);
            param.awardType = drawData.GetAwardType(id);
            param.getTimes = drawData.GetGetTimes(id);
            // The won state comes from saved player data, so a best award won in an earlier
            // session stays excluded.
            param.getBestAward = SingletonBase<PlayerData>.Instance.HasGetBestAward(id);

            drawDataParams.Add(param);
        }
    }

    /// <summary>
    /// Among rows with a positive bestSquence that are not yet won, picks the smallest bestSquence:
    /// rows with 2 and 1 give the row with 1, and a tie keeps the earlier row. Leaves bestAward
    /// null when no row qualifies.
    /// </summary>
    void CheckBestAward()
    {
        bestAward = null;
        for (int i = 0; i < drawDataParams.Count; i++)
        {
            //获奖后就永远不会再获奖
            if (drawDataParams[i].bestSquence > 0 && !drawDataParams[i].getBestAward)
            {
                if (bestAward == null)
                {
                    bestAward = drawDataParams[i];
                }
                else
                {
                    //取最优先的
                    if (drawDataParams[i].bestSquence < bestAward.bestSquence)
                    {
                        bestAward = drawDataParams[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public override void Show()
    {
        base.Show();
        CollectInfoEvent.SendEvent(EventType.UI_CrownDraw);

        //重置数据
        isUseExtraTime = false;
        // These flags are reset on each showing, so the ad reward can be taken again every time
        // the panel opens.
        getBestAward = false;

        CheckBestAward();

        for (int i = 0; i < drawItems.Length; i++)
        {
            drawItems[i].Init();
        }
        awards.Clear();
        for (int i = 0; i < drawDataParams.Count; i++)
        {
            // The opening pool holds free prizes that are not best awards; prizes that need an ad
            // wait for OnBtnADCrownClick.
            if (drawDataParams[i].awardCondition != AwardCondition.AD && drawDataParams[i].bestSquence < 1)
            {
                awards.Add(drawDataParams[i]);
            }
        }
        if (bestAward != null)
        {
            // The icon comes from the dinosaur atlas by awardID, even when the best award needs an
            // ad and cannot yet be drawn.
            imgBestAward.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.DinosaurAtlas, SingletonBase<SelfAnimalData>.Instance.GetIconName(bestAward.awardID));
            if (bestAward.awardCondition != AwardCondition.AD && !getBestAward)
            {
                awards.Add(bestAward);
            }
        }

        Refresh();

        if (bestAward != null)
        {
            objBestAward.SetActive(true);
        }
        else
        {
            // With no best award, the banner hides and the item grid and its background move up
            // 130 units from the positions cached in Init.
            objBestAward.SetActive(false);
            DrawItemContent.transform.localPosition = DrawItemContentPos + new Vector3(0, 130, 0);
            objDrawItemContentBG.transform.localPosition = objDrawItemContentBGPos + new Vector3(0, 130, 0);
        }

        // Guide 401 is checked once the panel is laid out.
        MonoSingletonBase<GuideEvent>.Instance.CheckGuide(401);
    }

    // 点击抽奖，
    // 形参：点击的抽奖模块、领取奖励后的回调函数（如恐龙出蛋动画）
    public void DrawClick(DrawItem drawItem, Action<DrawDataParam> drawCB)
    {
        // 奖品列表为空，打印错误并退出函数
        if (awards.Count < 1)
        {
            Debug.LogError("抽奖列表为空");
            return;
        }

        // 根据权重获取随机奖品
        // 奖品列表中的每个奖品抽到概率不同，每个奖品都有权重参数
        // 1、把每个概率的权重放入列表（每列int型权重参数）
        List<int> listWeight = new List<int>();
        for (int i = 0; i < awards.Count; i++)
        {
            listWeight.Add(awards[i].weight);
        }
        // 2、随机获取一个奖品索引
        int index = ProbabilityMgr.GetRand(listWeight);
        DrawDataParam award = awards[index];

        // 没有抽中，失败次数触及上限时
        // 强制给一个超级奖励
        if (bestAward != null && SingletonBase<PlayerData>.Instance.playerData.playerInfo.drawTimesWithNoBestAward >= bestAward.getTimes &&
            !SingletonBase<PlayerData>.Instance.IsDinosaurUnLock(bestAward.awardID))
        {
            // Once drawTimesWithNoBestAward reaches the best award's getTimes and that dinosaur is
            // still locked, the weighted pick is overridden. For example, getTimes 5 with a count
            // of 5 forces the best award, and the count restarts at 0.
            award = bestAward;
            SingletonBase<PlayerData>.Instance.playerData.playerInfo.drawTimesWithNoBestAward = 0;
        }


        // 领取奖励后的回调函数，调用方法来实现一些动画，
        if (drawCB != null)
        {
            // The callback gets the final prize before any bookkeeping, so it also sees a forced
            // best award.
            drawCB(award);
        }

        // 当前抽到超级奖励
        if (award.bestSquence > 0)
        {
            //获得超级大奖
            SingletonBase<PlayerData>.Instance.GetBestAward(award.int_id);
            //更新数据
            for (int i = 0; i < drawDataParams.Count; i++)
            {
                // Every row's won flag is reloaded, so CheckBestAward on the next Show skips this
                // prize.
                drawDataParams[i].getBestAward = SingletonBase<PlayerData>.Instance.HasGetBestAward(drawDataParams[i].int_id);
            }
            // Keeps the ad reward from adding this best award back during the same showing.
            getBestAward = true;
            //重置条件计数
            SingletonBase<PlayerData>.Instance.playerData.playerInfo.drawTimesWithNoBestAward = 0;
            TimerMgr.StartSimpletTimer(0.58f, () =>
            {
                // After 0.58 seconds the new-dinosaur panel opens with the drawn awardID, after
                // its CaiDai is switched off.
                NewDinosaurPanel.Instance.SetCaiDai(false);
                UIMgr.ShowPanel(PanelType.NewDinosaurPanel, award.awardID);
            });
        }
        else
        {
            if (isUseExtraTime)
            {
                // Misses count toward the forcing threshold only after the ad reward has been used
                // in this showing.
                SingletonBase<PlayerData>.Instance.playerData.playerInfo.drawTimesWithNoBestAward++;
            }
        }
        // 移除当前奖品
        awards.Remove(award);
        // 刷新及更新奖励列表
        Refresh(drawItem);

    }

    /// <summary>
    /// Made once, and shared by the spent crowns.
    /// </summary>
    private Material greyMaterial;
    /// <summary>
    /// 刷新王冠
    /// </summary>
    public void Refresh(DrawItem drawItem = null)
    {
        // Refresh derives all of its UI state from the saved crown count and from isUseExtraTime.
        int curCrown = SingletonBase<PlayerData>.Instance.playerData.drawData.crown;
        objNoCrown.SetActive(curCrown < 1);
        objCrownInfo.SetActive(curCrown > 0);

        // The ad button shows until the reward is used; at zero crowns, Continue appears once the
        // reward has been used and No Thanks appears before that.
        btnADCrown.gameObject.SetActive(!isUseExtraTime);
        continueBigBtnGO.SetActive(curCrown < 1 && isUseExtraTime);
        objNoThanks.SetActive(curCrown < 1 && !isUseExtraTime);

        //没有王冠，播放插屏视频广告
        if (curCrown < 1)
        {
            // Every Refresh at zero crowns requests a scene video ad, including the Refresh called
            // from Show.
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.SceneVideoAD, ADSpot.LotteryFinish);
        }

        //刷新下部按钮
        if (curCrown < 1)
        {
            for (int i = 0; i < drawItems.Length; i++)
            {
                // Only buttons still shown are toggled, and hidden ones are left as they are.
                if (drawItems[i].btnNone.gameObject.activeSelf)
                {
                    drawItems[i].btnNone.interactable = false;
                }
            }
        }
        else
        {
            for (int i = 0; i < drawItems.Length; i++)
            {
                if (drawItems[i].btnNone.gameObject.activeSelf)
                {
                    drawItems[i].btnNone.interactable = true;
                }
            }
        }
        //刷新王冠
        for (int i = 0; i < crowns.Count; i++)
        {
            // Crowns with an index up to 2 minus the count turn grey: with 3 crowns curIndex is -1
            // and none are grey, and with 1 crown indices 0 and 1 are grey.
            int curIndex = 2 - curCrown;
            if (i <= curIndex)
            {
                // The pulse and the flight run only while the crown's material name differs from
                // the grey shader's name.
                if (crowns[i].material.name != "Unlit/ImageGreyShader")
                {
                    // 王冠缩放动画
                    Sequence seq = DOTween.Sequence();
                    seq.Append(crowns[i].transform.DOScale(new Vector3(1.55f, 1.55f, 1f), 0.09f));
                    seq.Append(crowns[i].transform.DOScale(Vector3.one, 0.2f));

                    // 在王冠位置生成一王冠，飞向抽奖内容
                    if (drawItem != null)
                    {
                        // A pooled CrownImg starts transparent at the crown, fades in over 0.1 s
                        // and out over 0.6 s, and meanwhile scales up and flies to the clicked
                        // item.
                        Transform crownTran = pool.Spawn("CrownImg");
                        crownTran.SetParent(gameObject.transform);
                        crownTran.position = crowns[i].transform.position;
                        Image crownImg = crownTran.GetComponent<Image>();
                        crownImg.color = new Color(1, 1, 1, 0);
                        Sequence seq2 = DOTween.Sequence();
                        seq2.Append(crownImg.DOFade(1, 0.1f).SetEase(Ease.OutQuad));
                        seq2.Append(crownImg.DOFade(0, 0.6f).SetEase(Ease.InQuad));

                        //计算时长
                        float distance = Vector3.Distance(crowns[i].transform.position, drawItem.transform.position);
                        // The flight lasts distance divided by 1080, so 540 units take 0.5 s and
                        // the speed stays the same at any distance.
                        float time = distance / 1080;
                        Sequence seq3 = DOTween.Sequence();
                        seq3.Append(crownTran.DOScale(1.1f, 0.1f));
                        seq3.Append(crownTran.DOMove(drawItem.transform.position, time).SetEase(Ease.InOutBack));
                        seq3.OnComplete(() =>
                        {
                            // On arrival the icon goes back to the pool and is parented under it
                            // again.
                            pool.Despawn(crownTran);
                            crownTran.SetParent(pool.transform);
                        });
                    }
                }
                // One grey material is created on first use and shared by all grey crowns.
                if (greyMaterial == null) greyMaterial = new Material(Shader.Find("Unlit/ImageGreyShader"));
                crowns[i].material = greyMaterial;

            }
            else
            {
                // 置空灰色材质，恢复王冠原色
                crowns[i].material = null;
            }
        }
    }

    /// <summary>
    /// 隐藏UI
    /// </summary>
    public override void Hide()
    {
        // Does nothing beyond the base hide.
        base.Hide();
    }

    #endregion
}
