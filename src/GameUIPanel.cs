/*
 * Runs the in-game HUD: a start countdown, a top-three leaderboard plus the player's own rank,
 * edge markers that point at distant dinosaurs and the nearest prop box, name labels over nearby
 * NPCs, and a slot-style strip that rolls to the player's current prop. Init builds the pooled UI
 * items once (3 rank entries, 8 markers, 8 name labels, 5 strip items). StartGameHandle, called
 * after Init, copies GameMgr's dinosaur list. While the game is playing, LateUpdate re-sorts that
 * copy by score every frame and drives the pooled items by rank index. FixedUpdate moves the prop
 * strip until it lands on the current prop, and RefreshProp starts each roll.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameUIPanel : BasePanel
{
    /// <summary>
    /// 静态实例化
    /// </summary>
    public static GameUIPanel Instance;

    /// <summary>
    /// 引导图标
    /// </summary>
    public GameObject guideTipsGo;

    /// <summary>
    /// 双倍积分
    /// </summary>
    public GameObject doubleScoreGo;

    /// <summary>
    /// 使用道具Go
    /// </summary>
    public GameObject usePropGO;

    /// <summary>
    /// 道具图片
    /// </summary>
    public Image propImg;

    /// <summary>
    /// 引导1动画
    /// </summary>
    public ParticleSystem tips1Ef;
    
    /// <summary>
    /// 排行榜内容
    /// </summary>
    public GameObject rankItemContent;

    /// <summary>
    /// 排行榜物体列表
    /// </summary>
    public List<RankItem> rankItems;

    /// <summary>
    /// 自己的排行榜
    /// </summary>
    public RankItem selfRankItem;

    /// <summary>
    /// 恐龙位置内容
    /// </summary>
    public GameObject posItemContent;

    /// <summary>
    /// 恐龙位置物体列表
    /// </summary>
    public List<DinosaurPosItem> dinosaurPosItems;

    /// <summary>
    /// 内容宽
    /// </summary>
    private float width;

    /// <summary>
    /// 内容高
    /// </summary>
    private float hight;

    /// <summary>
    /// 恐龙名称内容
    /// </summary>
    public GameObject nameItmeContent;

    /// <summary>
    /// 恐龙名称物体列表
    /// </summary>
    public List<DinosaurNameItem> nameItems;

    /// <summary>
    /// 恐龙列表
    /// </summary>
    private List<DinosaurControllerBase> dinosaurs;

    /// <summary>
    /// 背景1
    /// </summary>
    public Image bg1;

    /// <summary>
    /// 背景2
    /// </summary>
    public Image bg2;

    /// <summary>
    /// 物品滚动内容
    /// </summary>
    public GameObject ItemContent;

    #region 滚动列表

    /// <summary>
    /// 滚动列表
    /// </summary>
    public List<ItemItem> itemItems;

    /// <summary>
    /// 是否滚动
    /// </summary>
    private bool isRoll = true;

    /// <summary>
    /// 最大滚动速度
    /// </summary>
    private readonly float maxRollSpeed = 2200f;

    /// <summary>
    /// 当前滚动速速
    /// </summary>
    private float rollSpeed;

    /// <summary>
    /// 总共滚动时间
    /// </summary>
    public float rollTime;

    /// <summary>
    /// 当前滚动时间
    /// </summary>
    private float curRollTime;

    /// <summary>
    /// 恐龙管理者
    /// </summary>
    private CharacterMgr characterMgr;

    #endregion

    #region 物品位置内容

    /// <summary>
    /// 物品位置内容
    /// </summary>
    public GameObject propItemContent;

    /// <summary>
    /// 物品位置子物体
    /// </summary>
    public PropPosItem propPosItem;

    #endregion

    /// <summary>
    /// 特效
    /// </summary>
    public GameObject itemEffPre;

    /// <summary>
    /// Click effect that UsePropClick shows for 0.7 s.
    /// </summary>
    public GameObject itemBtnClickPre;

    /// <summary>
    /// 当前刷新排行榜时间
    /// </summary>
    private float curUpRankTime = 0;

    /// <summary>
    /// Object that Init gives a guide collector with id 302.
    /// </summary>
    public GameObject itemObj;
    public GameObject itemEff;
    /// <summary>
    /// 当游戏开始
    /// </summary>
    public void StartGameHandle()
    {
        // Cached here for the prop-box marker in LateUpdate and for the landing check in
        // FixedUpdate.
        characterMgr = CharacterMgr.Instance;

        AudioManager.Instance.PlaySound(SoundName.Countdown);

        // The HUD sections stay hidden during the countdown; the 3.6 s timer below shows them
        // again.
        posItemContent.SetActive(false);
        rankItemContent.SetActive(false);
        nameItmeContent.SetActive(false);
        selfRankItem.gameObject.SetActive(false);
        bg1.gameObject.SetActive(false);

        itemEffPre.gameObject.SetActive(false);
        // Show also calls RefreshProp, so a prop already held starts the strip rolling here.
        Show();

        guideTipsGo.SetActive(true);
        // A copy, so the per-frame score sort in LateUpdate reorders only this panel's list and
        // not GameMgr's.
        dinosaurs = new List<DinosaurControllerBase>(GameMgr.Instance.dinosourList);

        tips[0].SetActive(true);
        tips1Ef.gameObject.SetActive(true);

        // The closure captures timeCount, so successive ticks pass 0, 1, 2 to ShowTip.
        int timeCount = 0;
        TimerMgr.StartRepeatTimer(0, 1f, 3, () =>
        {
            ShowTip(timeCount);
            timeCount++;
        }, () =>
        {
            // Index 4 shows only the fifth countdown image, or hides every image if the list holds
            // fewer than five.
            ShowTip(4);
            tips[0].SetActive(false);
            guideTipsGo.SetActive(false);
            tips1Ef.gameObject.SetActive(false);
            // Label i is first bound to dinosaur i, so this needs at least eight dinosaurs in the
            // list.
            for (int i = 0; i < 8; i++)
            {
                nameItems[i].Init(dinosaurs[i]);
            }

            if (dinosaurs != null)
            {
                for (int i = 0; i < dinosaurs.Count; i++)
                {
                    UpdateName(dinosaurs, i);
                }
            }
        });

        // Fires after the countdown and brings in the HUD with slide animations.
        TimerMgr.StartSimpletTimer(3.6f, () =>
        {
            nameItmeContent.SetActive(true);
            rankItemContent.SetActive(true);
            posItemContent.SetActive(true);
            selfRankItem.gameObject.SetActive(true);
            bg1.gameObject.SetActive(false);
            MonoSingletonBase<GuideEvent>.Instance.CheckGuide(201, true);
            var seq = DOTween.Sequence();
            float seqBaseDelay = 0;
            foreach (var rankitem in rankItems)
            {
                // Each entry slides to x=400 and then settles back to 380. Delays grow by 0.012
                // per entry, so with three entries they are 0, 0.012 and 0.024, and the self entry
                // gets 0.036.
                seq.Append(rankitem.transform.DOLocalMoveX(400, 0.12f).SetEase(Ease.OutQuart).SetDelay(seqBaseDelay));
                seq.Append(rankitem.transform.DOLocalMoveX(380, 0.02f).SetEase(Ease.OutQuart).SetDelay(seqBaseDelay));
                seqBaseDelay = seqBaseDelay + 0.012f;
            }

            seq.Append(selfRankItem.transform.DOLocalMoveX(400, 0.12f).SetEase(Ease.OutQuart).SetDelay(seqBaseDelay));
            seq.Append(selfRankItem.transform.DOLocalMoveX(380, 0.02f).SetEase(Ease.OutQuart).SetDelay(seqBaseDelay));

            doubleScoreGo.SetActive(true);
            // From() makes the button slide in from x=1200 to its current position, after a 0.2 s
            // delay.
            doubleScoreGo.transform.DOLocalMoveX(1200, 0.4f).SetEase(Ease.OutQuart).From().SetDelay(0.2f);
        });
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // Set before anything else so other code can reach the panel through Instance once Init
        // has run.
        Instance = this;
        base.Init();
        // Subscribes the panel to GameMgr's play-time updates, which drive the mid-game tips in
        // PlayTimeChange.
        GameMgr.Instance.PlayTimeChangeAction += PlayTimeChange;

        // Half-extents of the marker box, kept inside the area's real size. For a 1000×500 area
        // they are 430 and 230.
        width = posItemContent.GetComponent<RectTransform>().sizeDelta.x * 0.43f;
        hight = posItemContent.GetComponent<RectTransform>().sizeDelta.y * 0.46f;

        // Height-to-width ratio of that box, used by CalculateItemPos to choose an edge. For 430
        // and 230 it is about 0.535.
        hwScale = hight / width;
        rankItems = new List<RankItem>();
        for (int i = 0; i < 3; i++)
        {
            RectTransform rank = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("RankItem").GetComponent<RectTransform>();
            rank.SetParent(rankItemContent.transform);
            var rankItem = rank.GetComponent<RankItem>();
            rankItems.Add(rankItem);
            // Entries take ranks 1 to 3, the order that UpdateRank fills them from the sorted
            // list.
            rankItem.InitNpc(i + 1);
        }

        selfRankItem.InitSelf(CharacterMgr.Instance);

        dinosaurPosItems = new List<DinosaurPosItem>();
        // One marker per sorted index; UpdatePosItem uses index i for the dinosaur now at rank
        // i+1.
        for (int i = 0; i < 8; i++)
        {
            RectTransform pos = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("DinosaurPosItem").GetComponent<RectTransform>();
            pos.SetParent(posItemContent.transform);
            dinosaurPosItems.Add(pos.GetComponent<DinosaurPosItem>());
        }

        nameItems = new List<DinosaurNameItem>();

        for (int i = 0; i < 8; i++)
        {
            RectTransform pos = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("DinosaurNameItem").GetComponent<RectTransform>();
            pos.SetParent(nameItmeContent.transform);
            pos.transform.localPosition = Vector3.zero;
            var nameItem = pos.GetComponent<DinosaurNameItem>();
            nameItems.Add(nameItem);
        }

        itemItems = new List<ItemItem>();

        for (int i = 0; i < 5; i++)
        {
            RectTransform itemRect = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("ItemItem").GetComponent<RectTransform>();
            itemRect.SetParent(ItemContent.transform);
            itemRect.transform.localPosition = Vector3.zero;
            // Items are spaced 320 apart, at x = 0, 320, 640, 960 and 1280. FixedUpdate keeps this
            // spacing when it wraps items.
            itemRect.transform.localPosition = new Vector3(itemRect.localPosition.x + i * (64 * 5), itemRect.localPosition.y, itemRect.localPosition.z);
            var item = itemRect.GetComponent<ItemItem>();
            item.Init(i);
            itemItems.Add(item);
        }

        RectTransform propPosRect = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("PropPosItem").GetComponent<RectTransform>();
        propPosRect.SetParent(propItemContent.transform);
        propPosItem = propPosRect.GetComponent<PropPosItem>();
        // Hidden until UpdatePropItem finds a box far enough away.
        propPosItem.gameObject.SetActive(false);

        var guideInfo = itemObj.AddComponent<GuideInfoCollect>();
        guideInfo.guideID = 302;
        guideInfo.setActive = true;
        guideInfo.Init();

        // Stays hidden until the start animation shows it.
        doubleScoreGo.SetActive(false);
    }

    /// <summary>
    /// 开局倒计时提示
    /// </summary>
    public List<GameObject> tips = new List<GameObject>();

    /// <summary>
    /// Countdown images; ShowTip shows the one at the given index.
    /// </summary>
    public List<GameObject> imgTimes = new List<GameObject>();

    /// <summary>
    /// 游戏时间改变
    /// </summary>
    /// <param name="playTime"></param>
    public void PlayTimeChange(float playTime)
    {
        // playTime is the time left: the 15 case covers 15 up to but not including 16 s left.
        switch (Mathf.FloorToInt(playTime))
        {
            case 15:
                tips[1].SetActive(true);
                // The tip slides in from x=-2000, stays for 3 s, then slides back out.
                tips[1].transform.DOLocalMoveX(-2000, 0.6f).From().SetEase(Ease.OutQuart);
                tips[1].transform.DOLocalMoveX(-2000, 0.6f).SetDelay(3).OnComplete(() =>
                {
                    tips[1].SetActive(false);
                    // Restores the resting position so the next slide-in ends here and not at
                    // -2000.
                    tips[1].transform.localPosition = new Vector3(-12, 516, 0);
                });
                break;

            case 45:
                tips[2].SetActive(true);
                tips[2].transform.DOLocalMoveX(-2000, 0.6f).From().SetEase(Ease.OutQuart);
                tips[2].transform.DOLocalMoveX(-2000, 0.6f).SetDelay(3).OnComplete(() =>
                {
                    tips[2].SetActive(false);
                    tips[2].transform.localPosition = new Vector3(-12, 516, 0);
                });
                break;
        }
    }

    /// <summary>
    /// 开始倒计时提示
    /// </summary>
    /// <param name="timeCount"></param>
    public void ShowTip(int timeCount)
    {
        // Shows the image at timeCount and hides the rest; an index out of range hides all of
        // them.
        for (int i = 0; i < imgTimes.Count; i++)
        {
            if (i == timeCount)
            {
                imgTimes[i].SetActive(true);
                Sequence seqs = DOTween.Sequence();
                // Pop effect: scale up to 1.5 in 0.1 s, then back to 1 in 0.3 s.
                seqs.Append(imgTimes[i].transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.1f));
                seqs.Append(imgTimes[i].transform.DOScale(Vector3.one, 0.3f));
            }
            else
            {
                imgTimes[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        base.Show();
        // The top info panel is shown together with this one.
        UIMgr.ShowPanel(PanelType.TopInfoPanel);
        doubleScoreGo.SetActive(MonoSingletonBase<AdManager>.Instance.IsEanble(ADSpot.DoubleScore) && !GameMgr.Instance.isAdActiveDoubleCoin);
        RefreshProp();
        doubleScoreGo.SetActive(false);
    }

    /// <summary>
    /// 双倍积分点击
    /// </summary>
    public void DoubleScoreClick()
    {
        if (GameMgr.Instance.isAdActiveDoubleCoin)
        {
            return;
        }

        // The state is Stop while the ad plays, so LateUpdate halts. The callback sets it back to
        // Playing whether or not the ad succeeded.
        GameMgr.Instance.gameState = GameState.Stop;
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.DoubleScore, isSuccess =>
        {
            GameMgr.Instance.gameState = GameState.Playing;
            if (!isSuccess)
            {
                return;
            }

            doubleScoreGo.SetActive(GameMgr.Instance.isAdActiveDoubleCoin);
            GameMgr.Instance.StartDoubleScore();
            // The effect starts at the button's world position.
            TopInfoPanel.Instance.DoubleScoreScaleEffect(doubleScoreGo.transform.position);
        });
    }

    private Vector3 currentVelocity = Vector3.zero;

    /// <summary>
    /// 游戏更新
    /// </summary>
    private void LateUpdate()
    {
        // Nothing updates before StartGameHandle has filled the list or while the game is not
        // playing.
        if (GameMgr.Instance.gameState != GameState.Playing || dinosaurs == null)
        {
            return;
        }

        //排序
        dinosaurs.Sort((a, b) =>
        {
            // Sorts by score, highest first, so index i is rank i+1. List.Sort is unstable, so
            // dinosaurs with equal scores may swap places between frames.
            return b.ScoreCount.CompareTo(a.ScoreCount);
        });

        curUpRankTime += Time.deltaTime;
        UpdateUI();

        for (int i = 0; i < dinosaurs.Count; i++)
        {
            UpdateName(dinosaurs, i);
        }

        UpdatePropItem();
    }

    /// <summary>
    /// 固定更新
    /// </summary>
    private void FixedUpdate()
    {
        if (!isRoll)
        {
            return;
        }

        curRollTime += Time.fixedDeltaTime;

        for (int i = 0; i < itemItems.Count; i++)
        {
            // Moves each item left by rollSpeed units per second.
            itemItems[i].transform.localPosition -= (itemItems[i].transform.right * Time.fixedDeltaTime * rollSpeed);
            itemItems[i].UpdateIcon();

            // An item past -300 goes to the list end and is placed 5 * 64 = 320 after the item now
            // second from last, so the strip loops. The next item has moved into index i, and the
            // moved one comes again at the end of this step.
            if (itemItems[i].transform.localPosition.x <= -300)
            {
                var movedItem = itemItems[i];
                itemItems.Remove(itemItems[i]);
                itemItems.Add(movedItem);
                movedItem.transform.localPosition = new Vector3(itemItems[itemItems.Count - 2].transform.localPosition.x + 5 * 64, 0f, 0);
                i--;
                continue;
            }

            // After at least 0.9 s of rolling, the item that shows the held prop is snapped to the
            // centre once it comes within 40 units of it, and the roll ends.
            if (curRollTime >= 0.9f && itemItems[i].propType == characterMgr.dinosaurProp.curPropType && Mathf.Abs(itemItems[i].transform.localPosition.x) < 40)
            {
                itemItems[i].transform.localPosition = Vector3.zero;
                curRollTime = 0;
                isRoll = false;
                itemItems[i].DoneRoll();
                StopRollItem();
            }

            // The speed drops by 3.5 for each item visited, so about 17.5 per step with five
            // items, and stops dropping at 630. From 2200 that takes about 90 steps, which is
            // roughly 1.8 s at Unity's default 0.02 s step.
            if (rollSpeed > 630)
            {
                rollSpeed -= 3.5f;
            }
        }
    }

    /// <summary>
    /// Rank entries and markers follow sorted positions, not dinosaur identity, so an item can show
    /// a different dinosaur after a re-sort.
    /// </summary>
    private void UpdateUI()
    {
        for (int i = 0; i < dinosaurs.Count; i++)
        {
            UpdateRank(dinosaurs, i);
            UpdatePosItem(dinosaurs, i);
        }
    }

    /// <summary>
    /// 恐龙名称UI
    /// </summary>
    public void UpdateName(List<DinosaurControllerBase> ps, int i)
    {
        // The player's own dinosaur gets no label.
        if (!ps[i].isNpc)
        {
            nameItems[i].gameObject.SetActive(false);
            return;
        }

        Vector3 dir = ps[i].transform.position - CharacterMgr.Instance.transform.position;
        nameItems[i].gameObject.SetActive(true);
        // NPCs more than 50 world units from the player have no label.
        if (dir.magnitude > 50f)
        {
            nameItems[i].gameObject.SetActive(false);
            return;
        }

        nameItems[i].Refresh(ps[i], i + 1);

        // Projects the dinosaur onto the screen with the main camera, then back into the UI
        // camera's space, and raises the result 215 units so the label sits above the head.
        Vector3 wts = UnityEngine.Camera.main.WorldToScreenPoint(ps[i].transform.position);
        wts = new Vector3(wts.x, wts.y, 0);
        Vector3 tempCamPos = UIMgr.uiCarmera.ScreenToWorldPoint(wts);
        tempCamPos = new Vector3(tempCamPos.x, tempCamPos.y + 215, 0);

        // Smoothing factor is 10 × deltaTime, about 0.17 a frame at 60 fps. Vector3.Lerp clamps it
        // to 1 on slow frames.
        var namePos = Vector3.Lerp(nameItems[i].transform.position, tempCamPos, 10 * Time.deltaTime);
        // Depth is fixed at 100 whatever the projection gives.
        nameItems[i].transform.position = new Vector3(namePos.x, namePos.y, 100);
    }

    /// <summary>
    /// 排行位置
    /// </summary>
    private void UpdateRank(List<DinosaurControllerBase> ps, int i)
    {
        if (i < 3)
        {
            // Only the first three sorted positions fill the top-three entries.
            rankItems[i].Refresh(ps[i], i + 1);
        }

        // The dinosaur with ctlId 0 is the one whose rank the self entry shows.
        if (ps[i].infoData.ctlId == 0)
        {
            selfRankItem.Refresh(CharacterMgr.Instance, i + 1);
        }
    }

    /// <summary>
    /// 恐龙位置坐标UI
    /// </summary>
    private void UpdatePosItem(List<DinosaurControllerBase> ps, int i)
    {
        Vector3 dir = ps[i].transform.position - CharacterMgr.Instance.transform.position;
        dinosaurPosItems[i].gameObject.SetActive(true);
        // Within 30 units the dinosaur is treated as on screen, so no edge marker is shown.
        if (dir.magnitude < 30f)
        {
            dinosaurPosItems[i].gameObject.SetActive(false);
            return;
        }


        Vector3 setDir = Vector3.zero;
        // Ground-plane x and z become the UI's x and y.
        setDir.x = dir.x;
        setDir.y = dir.z;

        dinosaurPosItems[i].SetData(ps[i], i + 1, setDir, ps[i].infoData.colorId, dir.magnitude);
        dinosaurPosItems[i].transform.localPosition = CalculateItemPos(setDir);
    }

    /// <summary>
    /// 计算位置
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    private Vector3 CalculateItemPos(Vector3 dir)
    {
        if (dir == Vector3.zero)
        {
            // A zero direction puts the marker far off to the side at x=2000.
            return new Vector3(2000, 0, 0);
        }
        Vector3 fDir = dir;
        float outNum = 1;

        // This tests |x|/width > |y|/hight, which decides whether the ray leaves the box through a
        // side edge or through the top or bottom. Neither branch divides by zero, since a zero x
        // leads to the y branch.
        if (Mathf.Abs(fDir.x * hwScale) > Mathf.Abs(fDir.y))
        {
            outNum = width / fDir.x;
        }
        else
        {
            outNum = hight / fDir.y;
        }

        // The direction is scaled until it touches that edge, and Abs keeps its sign. With width
        // 430, hight 230 and dir (100,20) the result is (430,86); with dir (-100,100) it is
        // (-230,230). The clamps below keep the result inside the box.
        var effectiveDir = fDir * Mathf.Abs(outNum);
        effectiveDir.x = Mathf.Clamp(effectiveDir.x, -width, width);
        effectiveDir.y = Mathf.Clamp(effectiveDir.y, -hight, hight);


        return effectiveDir;
    }

    /// <summary>
    /// Overwritten in Init from the marker area's size.
    /// </summary>
    private float hwScale = 1f;

    /// <summary>
    /// 物品UI
    /// </summary>
    private void UpdatePropItem()
    {
        List<PropItemBox> pis = PlanetObjMgr.Instance.propItemList;
        if (pis == null || pis.Count < 1)
        {
            return;
        }

        //排序出离的最近的
        PropItemBox minPi = pis[0];
        // Only active boxes can replace the current choice, which starts at the first box in the
        // list.
        for (int i = 1; i < pis.Count; i++)
        {
            if (pis[i].boxGo.gameObject.activeInHierarchy && Vector3.Distance(characterMgr.transform.position, minPi.boxGo.transform.position) >
                Vector3.Distance(characterMgr.transform.position, pis[i].boxGo.transform.position))
            {
                minPi = pis[i];
            }
        }

        Vector3 dir = minPi.boxGo.transform.position - characterMgr.transform.position;
        // The marker is hidden when the box is within 25 units, when the chosen box is inactive,
        // or while the player already holds a prop.
        if (dir.magnitude < 25 || !minPi.boxGo.activeInHierarchy || characterMgr.dinosaurProp.curPropType != PropType.None)
        {
            propPosItem.gameObject.SetActive(false);
            return;
        }

        propPosItem.gameObject.SetActive(true);
        Vector3 setDir = Vector3.zero;
        setDir.x = dir.x;
        setDir.y = dir.z;

        propPosItem.SetData(setDir);
        propPosItem.transform.localPosition = CalculateItemPos(setDir);
    }

    /// <summary>
    /// 刷新道具
    /// </summary>
    public void RefreshProp()
    {
        PropType propType = CharacterMgr.Instance.dinosaurProp.curPropType;

        // With no prop, the use button and the roll backgrounds are hidden and no roll starts.
        if (propType == PropType.None)
        {
            usePropGO.SetActive(false);
            bg1.gameObject.SetActive(false);
            bg2.gameObject.SetActive(false);

            return;
        }


        //让当前类型置于中间
        for (int i = 0; i < itemItems.Count; i++)
        {
            if (itemItems[i].propType == propType)
            {
                // Gives the matching item the type of the item at index 2, and gives index 2 the
                // current type, so the roll can stop with that item at the centre.
                itemItems[i].Init((int) itemItems[2].propType);
                itemItems[2].Init((int) propType);
            }
        }

        StartRollItem();
    }

    /// <summary>
    /// 开始滚动
    /// </summary>
    private void StartRollItem()
    {
        itemEffPre.gameObject.SetActive(true);
        curRollTime = 0;
        usePropGO.SetActive(false);
        bg1.gameObject.SetActive(true);
        bg2.gameObject.SetActive(true);
        // Rolling restarts at full speed; FixedUpdate slows it down and stops it.
        rollSpeed = maxRollSpeed;
        isRoll = true;
    }

    /// <summary>
    /// 停止滚动
    /// </summary>
    private void StopRollItem()
    {
        // The use button appears only after the strip has landed.
        usePropGO.SetActive(true);

        itemEffPre.gameObject.SetActive(false);

        MonoSingletonBase<GuideEvent>.Instance.CheckGuide(301, true);
    }

    /// <summary>
    /// 使用道具点击
    /// </summary>
    public void UsePropClick()
    {
        itemBtnClickPre.gameObject.SetActive(true);
        // The refresh runs 0.35 s later, so it sees the prop state after UseProp below has already
        // run.
        TimerMgr.StartSimpletTimer(0.7f, () => { itemBtnClickPre.gameObject.SetActive(false); });
        //使用道具后 刷新
        TimerMgr.StartSimpletTimer(0.35f, () => { RefreshProp(); });
        CharacterMgr.Instance.dinosaurProp.UseProp();
    }
}
