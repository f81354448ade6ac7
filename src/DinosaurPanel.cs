/*
 * Runs the dinosaur selection screen. Init builds one DinosaurItem per id from SelfAnimalData and
 * places each under an area list chosen by id range. Show finds the item for the player's current
 * dinosaur and replays its click. A click highlights the item, animates tips for stats that beat
 * the dinosaur in use, and reloads the preview character. Refresh then decides which action
 * (select, buy, unlock, ad, trial) to show from saved progress. Every purchase, unlock, selection
 * or trial writes PlayerData's player info and calls Refresh again, and useId holds the dinosaur
 * to restore when the panel closes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class DinosaurPanel : BasePanel
{
    /// <summary>
    /// Assigned in Init, so any access through it before Init runs reads null.
    /// </summary>
    public static DinosaurPanel Instance;
    /// <summary>
    /// Indexed by stat as built in OnDinosaurItemClick: 0 body size, 1 attack, 2 move speed; lights
    /// must line up with the same indexes.
    /// </summary>
    public List<GameObject> tips;
    public List<Animator> tipsAnimator;
    public List<Image> lights;
    public VerticalLayoutGroup tipsGroup;
    public Transform container;
    public RawImage rawImage;
    private DinosaurItem lastItem;
    /// <summary>
    /// The item shown in the detail area; Refresh and the button handlers all parse its id, so it
    /// must be set before any of them run.
    /// </summary>
    private DinosaurItem curItem;

    public Button btnSelect;
    public GameObject btnSelected;
    public Button btnBuy;
    public TextMeshProUGUI textBtnBuy;
    public GameObject conditionObj;

    public Button btnUnLock;
    public TextMeshProUGUI textBtnUnLock;
    public TextMeshProUGUI textUnLockTips;
    public Slider sliderUnLock;
    public TextMeshProUGUI textUnLockProgress;
    public GameObject btnUnLockAD;
    public List<DinosaurItem> dinosaurItems = new List<DinosaurItem>();
    public GameObject bg;
    public GameObject tryBtn;
    private long repeatTime;
    /// <summary>
    /// The endless loop that replays the light sweep; killed before a new one starts and in Hide,
    /// so only one loop runs at a time.
    /// </summary>
    private Tween lightTween;
    /// <summary>
    /// One content per area, indexed by GetAreaIndexById; CheckAreaLock touches indexes 0 and 4
    /// directly, so at least five are needed.
    /// </summary>
    public List<DinosaurItemContent> dinosaurItemContents;
    public override void Init()
    {
        base.Init();
        Instance = this;
        // Ids arrive as strings and are parsed with int.Parse below, so a non-numeric id throws.
        List<string> idList = SelfAnimalData.Instance.GetIDList();

        /* 修改：检查区域解锁        */
        CheckAreaLock();

        // Rare types pair with contents by position; more rare types than contents would index
        // past the list.
        List<RareType> rareTypes = SelfAnimalData.Instance.GetRareTypeList();
        for (int i = 0; i < rareTypes.Count; i++)
        {
            dinosaurItemContents[i].Init(rareTypes[i]);
        }
        for (int i = 0; i < idList.Count; i++)
        {
            RectTransform item = ResourcesManager.Instance.LoadUIItem("DinosaurItem").GetComponent<RectTransform>();
            // Area from id range, e.g. id 55 falls in 41–70 and goes under content 1.
            int areaIndex = GetAreaIndexById(int.Parse(idList[i]));
            item.SetParent(dinosaurItemContents[areaIndex].Content.transform);
            DinosaurItem dinosaurItem = item.GetComponent<DinosaurItem>();

            dinosaurItem.Init(idList[i], this);
            dinosaurItems.Add(dinosaurItem);
            // Compared as strings, so "5" matches dinasourId 5, but a padded "05" would not.
            if (idList[i] == PlayerData.Instance.playerData.playerInfo.dinasourId.ToString())
            {
                curItem = dinosaurItem;
            }
        }


    }

    /// <summary>
    /// Counts owned dinosaurs per id band, adds ad unlocks, and opens a middle area once the total
    /// reaches areaUnLockCount.
    /// </summary>
    public void CheckAreaLock()
    {
        List<int> unLockIds = PlayerData.Instance.playerData.playerInfo.unLockDinasours;
        // Slot 0 counts ids up to 40, slot 1 ids 41–70, slot 2 ids 71–100; higher ids are not
        // counted.
        int[] idCounts = new int[3]; 
        for (int i = 0; i < unLockIds.Count; i++)
        {
            if (unLockIds[i] <= 40)
            {
                idCounts[0] += 1;
            }
            else if (unLockIds[i] <= 70)
            {
                idCounts[1] += 1;
            }
            else if (unLockIds[i] <= 100)
            {
                idCounts[2] += 1;
            }
        }
        
        // The first and last areas never show a lock.
        dinosaurItemContents[0].imgLock.SetActive(false);
        dinosaurItemContents[4].imgLock.SetActive(false);
        // With five contents this visits areas 1–3, and area i is gated by the band before it.
        // Example: threshold 5, three owned ids ≤ 40 and two ad unlocks for RareType 1 give 5, so
        // area 1 opens.
        for (int i = 1; i < dinosaurItemContents.Count - 1; i++)
        {
            int totalCount = idCounts[i-1] + PlayerData.Instance.GetDinosaurAreaUnlockADCount((RareType)i);
            if (totalCount >= BuildSetting.Instance.areaUnLockCount)
            {
                // The Contains checks keep areaUnlock free of duplicates and send each
                // quality-unlock event only the first time.
                switch (i)
                {
                    case 1:
                        if (!PlayerData.Instance.playerData.playerInfo.areaUnlock.Contains(1))
                        {
                            PlayerData.Instance.playerData.playerInfo.areaUnlock.Add(1);
                            CollectInfoEvent.SendEvent(EventType.Unlock_DinosaurQuality, "Quality", "稀有");
                        }
                        break;
                    case 2:
                        if (!PlayerData.Instance.playerData.playerInfo.areaUnlock.Contains(2))
                        {
                            PlayerData.Instance.playerData.playerInfo.areaUnlock.Add(2);
                            CollectInfoEvent.SendEvent(EventType.Unlock_DinosaurQuality, "Quality", "史诗");
                        }
                        break;
                    case 3:
                        if (!PlayerData.Instance.playerData.playerInfo.areaUnlock.Contains(3))
                        {
                            PlayerData.Instance.playerData.playerInfo.areaUnlock.Add(3);
                            CollectInfoEvent.SendEvent(EventType.Unlock_DinosaurQuality, "Quality", "传说");
                        }
                        break;
                    default:
                        break;
                }
                dinosaurItemContents[i].imgLock.SetActive(false);
            }
            else
            {
                dinosaurItemContents[i].RefreshUnlockSlider(totalCount);
                dinosaurItemContents[i].imgLock.SetActive(true);
            }
            // Reads the previous area's lock as set earlier in this same pass, so area 2 reacts to
            // area 1's result computed one iteration before.
            dinosaurItemContents[i].SetObjAD(!dinosaurItemContents[i-1].imgLock.activeSelf);
        }
    }

    /// <summary>
    /// Only acts during a trial: restores the real dinosaur id, reloads it and clears the flag.
    /// </summary>
    public void ResetTryUse()
    {
        if (PlayerData.Instance.playerData.playerInfo.onTrial)
        {
            PlayerData.Instance.playerData.playerInfo.dinasourId = PlayerData.Instance.playerData.playerInfo.realDinasourId;
            GameMgr.Instance.ReLoadCharacter(PlayerData.Instance.playerData.playerInfo.dinasourId);
            PlayerData.Instance.playerData.playerInfo.onTrial = false;
        }
    }

    public void OnDinosaurItemClick(DinosaurItem dinosaurItem)
    {
        for (int i = 0; i < dinosaurItems.Count; i++)
        {
            // Exactly one item, the clicked one, gets its frame shown.
            if (!dinosaurItems[i].Equals(dinosaurItem))
            {
                dinosaurItems[i].ShowFrame(false);
            }
            else
            {
                dinosaurItems[i].ShowFrame(true);
            }
        }
        curItem = dinosaurItem;
        int id = int.Parse(curItem.id);
        int curid = PlayerData.Instance.playerData.playerInfo.dinasourId;
        // Each flag is true only when the clicked dinosaur's stat is strictly greater than the one
        // in use; clicking the dinosaur in use yields no tips.
        List<bool> isShowTips = new List<bool>
        {
            SelfAnimalData.Instance.GetBodySize(id) > SelfAnimalData.Instance.GetBodySize(curid),
            SelfAnimalData.Instance.GetAttack(id) > SelfAnimalData.Instance.GetAttack(curid),
            SelfAnimalData.Instance.GetMoveSpeed(id) > SelfAnimalData.Instance.GetMoveSpeed(curid)
        };
        float delay = 0;
        for (int i = 0; i < isShowTips.Count; i++)
        {
            tips[i].gameObject.SetActive(isShowTips[i]);
        }
        // StartCoroutine runs up to the first yield at once, so the layout is rebuilt before the
        // tweens below read localPosition.
        StartCoroutine(UpdateLayout(tipsGroup.GetComponent<RectTransform>()));
        for (int i = 0; i < isShowTips.Count; i++)
        {
            if (isShowTips[i])
            {
                // Copies i so the OnComplete closure lights this tip rather than seeing the loop
                // variable's final value.
                int index = i;

                // Slides each visible tip 290 units right over 0.3 s, staggered: with all three
                // shown they start at 0, 0.2 and 0.4 s.
                tips[i].transform.DOLocalMoveX(tips[i].transform.localPosition.x + 290, 0.3f).SetDelay(delay)
                    .OnComplete(() =>
                    {
                        // Stops any sweep still running on that material, resets the mask offset
                        // to -0.8, then tweens it to 0.7 over one second.
                        lights[index].material.DOKill();
                        lights[index].material.SetTextureOffset("_MaskTex", new Vector2(-0.8f, 0));
                        lights[index].material.DOOffset(new Vector2(0.7f, 0), "_MaskTex", 1);
                    });
                delay += 0.2f;
            }
        }
        // Stops the previous timer and loop so repeated clicks do not stack sweeps.
        TimerMgr.StopTimer(repeatTime);
        if (lightTween != null)
        {
            lightTween.Kill();
        }
        float timeCount = 0;
        // A throwaway float tween used as a timer: it waits 3 s, then loops every 3 s forever,
        // replaying each shown light with a 0.3 s step per stat index.
        lightTween = DOTween.To(() => { return timeCount; }, a => { timeCount = a; }, 1, 3).OnStepComplete(() =>
        {
            
            for (int i = 0; i < isShowTips.Count; i++)
            {
                if (isShowTips[i])
                {
                    lights[i].material.DOKill();
                    lights[i].material.SetTextureOffset("_MaskTex", new Vector2(-0.8f, 0));
                    lights[i].material.DOOffset(new Vector2(0.7f, 0), "_MaskTex", 1)
                        .SetDelay(i * 0.3f);
                }
            }
        }).SetLoops(-1).SetDelay(3);
        // The preview loads the clicked dinosaur even when it is not owned; OnCloseBtnClick
        // reverts it through useId.
        Refresh();
        GameMgr.Instance.ReLoadCharacter(int.Parse(curItem.id));
    }

    /// <summary>
    /// 刷新UI组件Content尺寸
    /// </summary>
    /// <param name="rect"></param>
    /// <returns></returns>
    IEnumerator UpdateLayout(RectTransform rect)
    {
        //将布局立即强制设置到布局的底层尺寸
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        //等待一帧之后即发生effect动作
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Hides every action widget first, then switches on only what the current item's state needs.
    /// </summary>
    public void Refresh()
    {
        btnSelect.gameObject.SetActive(false);
        btnSelected.gameObject.SetActive(false);
        btnBuy.gameObject.SetActive(false);
        conditionObj.gameObject.SetActive(false);
        btnUnLockAD.gameObject.SetActive(false);
        btnUnLock.gameObject.SetActive(true);
        sliderUnLock.gameObject.SetActive(true);
        textUnLockProgress.gameObject.SetActive(true);


        // Rechecked on each refresh so a new unlock or an ad view can open an area right away.
        CheckAreaLock();
		
        int id = int.Parse(curItem.id);
        if (curItem.id == PlayerData.Instance.playerData.playerInfo.dinasourId.ToString())
        {
            btnSelected.gameObject.SetActive(true);
            tryBtn.gameObject.SetActive(false);
        }
        else
        {
            bool isOK = false;
            // The unlock type picks which saved counter is the progress; Coin sets no tip text,
            // and Draw has no case, so its progress stays 0.
            UnLockType unLockType = SelfAnimalData.Instance.GetUnLockType(id);
            int unLockValue = SelfAnimalData.Instance.GetUnLockValue(id);
            int progress = 0;

            switch (unLockType)
            {
                case UnLockType.Coin:
                    progress = PlayerData.Instance.Coin;
                    break;
                case UnLockType.RoundDestroy:
                    progress = PlayerData.Instance.playerData.playerInfo.roundDestroy;
                    textUnLockTips.text = string.Format(LanguageData.Instance.GetText("MissionDestorySingle"), unLockValue);
                    break;
                case UnLockType.Play:
                    progress = PlayerData.Instance.playerData.playerInfo.play;
                    textUnLockTips.text = string.Format(LanguageData.Instance.GetText("MissionGame"), unLockValue);
                    break;
                case UnLockType.AllDestroy:
                    progress = PlayerData.Instance.playerData.playerInfo.allDestroy;
                    textUnLockTips.text = string.Format(LanguageData.Instance.GetText("MissionDestoryTotal"), unLockValue);
                    break;
                case UnLockType.Score:
                    progress = PlayerData.Instance.playerData.playerInfo.highScore;
                    textUnLockTips.text = string.Format(LanguageData.Instance.GetText("MissionScore"), unLockValue);
                    break;
                case UnLockType.Day:
                    progress = PlayerData.Instance.playerData.playerInfo.enterDays;
                    textUnLockTips.text = string.Format(LanguageData.Instance.GetText("MissionLogin"), unLockValue);
                    break;
                case UnLockType.AD:
                    // Progress counts ad views for this dinosaur; the ad button stays visible
                    // until that count reaches the value.
                    progress = PlayerData.Instance.GetDinosaurAdCount(id);
                    textUnLockTips.text = string.Format(LanguageData.Instance.GetText("MissionAD"), unLockValue);
                    btnUnLockAD.SetActive(true);
                    break;
                default:
                    break;
            }
            // Example: AllDestroy needing 500 with 320 shows "320/500" and isOK false.
            isOK = progress >= unLockValue;
            // An owned dinosaur only gets the Select button; all purchase and unlock widgets stay
            // hidden.
            bool isShowUnLock = PlayerData.Instance.IsDinosaurUnLock(id);
            textUnLockProgress.text = string.Format("{0}/{1}", progress, unLockValue);
            if (isOK)
            {
                btnUnLockAD.SetActive(false);
            }
            if (isShowUnLock)
            {
                btnSelect.gameObject.SetActive(true);
            }
            else
            {
                switch (unLockType)
                {
                    case UnLockType.Coin:
                        int price = SelfAnimalData.Instance.GetUnLockValue(id);
                        // The buy button is also enabled when coins are short, as long as the
                        // coin-gift ad is enabled and its limit is not hit; e.g. price 800 and 500
                        // coins still show CanBuy, and OnBuyBtnClick routes that case to the gift
                        // ad.
                        bool canUseCommonGift = PlayerData.Instance.Coin < price && MonoSingletonBase<AdManager>.Instance.IsEanble(ADSpot.CoinGift) && !PlayerData.Instance.GetCoinGiftLimit();
                        if (isOK || canUseCommonGift)
                        {
                            btnBuy.interactable = true;
                            textBtnBuy.text = string.Format(LanguageData.Instance.GetText("CanBuy"), SelfAnimalData.Instance.GetUnLockValue(int.Parse(curItem.id)));
                        }
                        else
                        {
                            btnBuy.interactable = false;
                            textBtnBuy.text = string.Format(LanguageData.Instance.GetText("CanNotBuy"), SelfAnimalData.Instance.GetUnLockValue(int.Parse(curItem.id)));
                        }
                        btnBuy.gameObject.SetActive(true);
                        break;
                    default:
                        // Example: 3 of 10 gives 0.3; Clamp01 caps the bar at 1 once progress
                        // exceeds the value.
                        sliderUnLock.value = Mathf.Clamp01((progress * 1f) / unLockValue);
                        conditionObj.gameObject.SetActive(true);
                        btnUnLock.interactable = isOK;
                        if (isOK)
                        {
                            textBtnUnLock.text = LanguageData.Instance.GetText("CanUnLock");
                        }
                        else
                        {
                            textBtnUnLock.text = LanguageData.Instance.GetText("CannotUnLock");
                        }
                        break;
                }
            }
            
            // The trial button appears only for unowned dinosaurs and only while the ad spot is
            // enabled and the trial limit is not reached.
            if (MonoSingletonBase<AdManager>.Instance.IsEanble(ADSpot.TryUseDinosaur) && !PlayerData.Instance.GetTryDinosaurLimit())
            {
                tryBtn.gameObject.SetActive(!isShowUnLock);
            }
            else
            {
                tryBtn.gameObject.SetActive(false);
            }

            // Runs after the switch so it overrides the defaults: draw-only dinosaurs get the draw
            // tip and no unlock button, bar or counter.
            if (unLockType == UnLockType.Draw)
            {
                textUnLockTips.text = string.Format(LanguageData.Instance.GetText("MissionDraw"));
                btnUnLock.gameObject.SetActive(false);
                sliderUnLock.gameObject.SetActive(false);
                textUnLockProgress.gameObject.SetActive(false);
            }
        }
        RefreshAllItem();
    }

    /// <summary>
    /// Only ids 23, 53 and 73 have their own ad spot; for other ids no ad is requested. Progress
    /// changes only in the async success callback.
    /// </summary>
    public void OnUnLockADBtnClick()
    {
        int curid = int.Parse(curItem.id);
        switch (curid)
        {
            case 23:
                MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.UnLockDinosaur1, (isSuccess) => 
                {
                    if (isSuccess)
                    {
                        OnUnLockADSuccess(curid);
                    }
                });
                break;
            case 53:
                MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.UnLockDinosaur2, (isSuccess) =>
                {
                    if (isSuccess)
                    {
                        OnUnLockADSuccess(curid);
                    }
                });
                break;
            case 73:
                MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.UnLockDinosaur3, (isSuccess) =>
                {
                    if (isSuccess)
                    {
                        OnUnLockADSuccess(curid);
                    }
                });
                break;
            default:
                break;
        }
        // Opens as soon as the ad is requested, whatever its result, in pay builds without the
        // no-ad purchase.
        if (BuildSetting.Instance.payEnable&& !PlayerData.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel);
        }
    }

    /// <summary>
    /// Adds one ad view toward this dinosaur's AD unlock; Refresh then recomputes progress so the
    /// unlock button enables once the count reaches the value.
    /// </summary>
    private void OnUnLockADSuccess(int curid)
    {
        PlayerData.Instance.AddDinosaurAdCount(curid);
        Refresh();
        CollectInfoEvent.SendEvent(EventType.AD_UnlockDinosaur, "Name", SelfAnimalData.Instance.GetName(curid));
    }

    /// <summary>
    /// Area 0 is always open; other areas read the lock image set by the last CheckAreaLock, so the
    /// answer is only as fresh as the latest Init or Refresh.
    /// </summary>
    public bool AreaUnLock(int id)
    {
        int areaIndex = GetAreaIndexById(id);
        if (areaIndex == 0)
        {
            return true;
        }
        return !dinosaurItemContents[areaIndex].imgLock.activeSelf;
    }

    /// <summary>
    /// Bands: up to 40 → 0, 41–70 → 1, 71–100 → 2, 101–130 → 3, anything higher → 4; e.g. id 101
    /// gives 3, and ids of 0 or below also give 0.
    /// </summary>
    public int GetAreaIndexById(int dinosaurId)
    {
        if (dinosaurId <= 40)
        {
            return 0;
        }
        else if (dinosaurId <= 70)
        {
            return 1;
        }
        else if (dinosaurId <= 100)
        {
            return 2;
        }
        else if (dinosaurId <= 130)
        {
            return 3;
        }
        else
        {
            return 4;
        }
    }

    public void RefreshAllItem()
    {
        for (int i = 0; i < dinosaurItems.Count; i++)
        {
            dinosaurItems[i].Refresh();
        }
    }

    public override void Show()
    {
        base.Show();
        // Runs before Refresh so login-day progress is current when Day-type unlocks are shown.
        GameMgr.Instance.CheckEnterDays();
        // If no item matches, curItem keeps whatever it held before.
        for (int i = 0; i < dinosaurItems.Count; i++)
        {
            if (dinosaurItems[i].id == PlayerData.Instance.playerData.playerInfo.dinasourId.ToString())
            {
                curItem = dinosaurItems[i];
                break;
            }
        }
        curItem.OnItemClick();
        UIMgr.HidePanel(PanelType.MainMenuPanel);
        Refresh();
        // From(true) starts the background 1200 units below its resting place and eases it back
        // over 0.6 s.
        bg.transform.DOLocalMoveY(-1200, 0.6f).From(true).SetEase(Ease.OutSine);
        // Remembers the dinosaur in use on opening, so closing can undo any browsing preview.
        useId = PlayerData.Instance.playerData.playerInfo.dinasourId;
        //展示面板进行横幅广告
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.DinasourPanel_Show);

        
        CollectInfoEvent.SendEvent(EventType.Ui_Select);
        

        /*修改:所有恐龙界面提示
         * 如果是付费版本，且不是全恐龙，那么就显示这个界面
         */
        if (BuildSetting.Instance.payEnable&& PlayerData.Instance.playerData.playerInfo.getAllDinosaurs == false)
        {
            UIMgr.ShowPanel(PanelType.AllDinosaurPanel);
        }
    }

    /// <summary>
    /// Stops the light timer and loop so nothing keeps animating while hidden, then brings back the
    /// main menu.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        TimerMgr.StopTimer(repeatTime);
        // The light loop starts again with the item clicked when the panel shows.
        if (lightTween != null) lightTween.Kill();
        UIMgr.ShowPanel(PanelType.MainMenuPanel);
    }
    private int useId;
    /// <summary>
    /// Browsing reloads the preview character, so closing reloads useId's dinosaur when another one
    /// was left on screen.
    /// </summary>
    public void OnCloseBtnClick()
    {
        if (int.Parse(curItem.id) != useId)
        {
            GameMgr.Instance.ReLoadCharacter(useId);
        }
        Hide();
        CameraFollow.Instance.SetCamera(CameraType.MainPanel, true);
        TopInfoPanel.Instance.ShowUIAnim();
    }

    public void OnTryBtnClick()
    {
        TryUse();
    }

    /// <summary>
    /// On a successful ad this sets onTrial and dinasourId but leaves realDinasourId alone, so
    /// ResetTryUse can restore the owned dinosaur. It then hides the panel and starts a round at
    /// once.
    /// </summary>
    public void TryUse()
    {
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.TryUseDinosaur, (isSuccess) =>
        {
            if (isSuccess)
            {
                PlayerData.Instance.playerData.playerInfo.onTrial = true;
                int curid = int.Parse(curItem.id);
                GameMgr.Instance.ReLoadCharacter(int.Parse(curItem.id));
                PlayerData.Instance.playerData.playerInfo.dinasourId = curid;
                useId = curid;
                Refresh();

                string name = SelfAnimalData.Instance.GetName(curid);
                CollectInfoEvent.SendEvent(EventType.Try_Dinosaur, "Name", name);
                PlayerData.Instance.AddTryDinosaurCount();
                /* 试玩一个恐龙之后，直接开始**/
                Hide();
                CameraFollow.Instance.SetCamera(CameraType.MainPanel, true);
                MainMenuPanel.Instance.OnStart();
            }
        });

        if (BuildSetting.Instance.payEnable && !PlayerData.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel);
        }
    }

    /// <summary>
    /// Same trial flow for a given id from the popup spot; unlike the parameterless overload it
    /// neither hides the panel nor moves the camera.
    /// </summary>
    public void TryUse(int id)
    {
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.TryDinosaurPopup, (isSuccess) =>
        {
            if (isSuccess)
            {
                PlayerData.Instance.playerData.playerInfo.onTrial = true;
                int curid = id;
                GameMgr.Instance.ReLoadCharacter(curid);
                PlayerData.Instance.playerData.playerInfo.dinasourId = curid;
                useId = curid;
                Refresh();

                string name = SelfAnimalData.Instance.GetName(curid);
                CollectInfoEvent.SendEvent(EventType.AD_TryDinosaurPopup, "Name", name);
                PlayerData.Instance.AddTryDinosaurCount();
                /* 试玩一个恐龙之后，直接开始**/

                MainMenuPanel.Instance.OnStart();
            }
        });

        if (BuildSetting.Instance.payEnable && !PlayerData.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel);
        }
    }

    /// <summary>
    /// The OPPO channel also sends an ad event before the banner ad is shown.
    /// </summary>
    public void OnSelectBtnClick()
    {
        OnSelect(int.Parse(curItem.id));
        if (BuildSetting.Instance.adChannel == AdChannelsType.OPPO)
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.CPAD,ADSpot.SwitchoverDinosaur);
        }
        Debug.LogError("切换了恐龙");
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.ChangeSelectDinosaur);
    }

    /// <summary>
    /// Sets both the real and the current id and clears the trial, so the choice survives
    /// ResetTryUse. The reload is skipped when id equals the previewed item, which the click
    /// already loaded, and useId is updated so closing does not revert it.
    /// </summary>
    private void OnSelect(int id)
    {
        PlayerData.Instance.playerData.playerInfo.realDinasourId = id;
        PlayerData.Instance.playerData.playerInfo.onTrial = false;
        if (int.Parse(curItem.id) != id)
        {
            GameMgr.Instance.ReLoadCharacter(id);
        }
        PlayerData.Instance.playerData.playerInfo.dinasourId = id;
        Refresh();
        useId = id;
    }

    /// <summary>
    /// Progress is not rechecked here; Refresh only makes the button interactable once isOK is
    /// true.
    /// </summary>
    public void OnUnLockBtnClick()
    {
        int id = int.Parse(curItem.id);
        PlayerData.Instance.UnLockDinosaur(id);
        Refresh();
        UIMgr.ShowPanel(PanelType.NewDinosaurPanel, id);
        OnSelect(id);
        // Analytics name adds the last digit of the id, e.g. id 23 appends "3".
        string name = SelfAnimalData.Instance.GetName(id) + (id % 10);
        CollectInfoEvent.SendEvent(EventType.Get_Dinosaur, "Name", name);
        CollectInfoEvent.SendEvent(EventType.PointsLevel, "Level", PlayerData.Instance.GetUnLockCount().ToString());
        CollectInfoEvent.SendEvent(EventType.gt_shoptrade, "item_method", SelfAnimalData.Instance.GetUnLockType(id).ToString(), "item_name", name);
    }

    public void OnBuyBtnClick()
    {
        int id = int.Parse(curItem.id);
        int cost = SelfAnimalData.Instance.GetUnLockValue(id);

        // Coins are rechecked because Refresh can enable the button for short players; they are
        // sent to the coin-gift ad instead.
        if (PlayerData.Instance.Coin < cost)
        {
            MainMenuPanel.Instance.CoinGiftAD();
            CollectInfoEvent.SendEvent(EventType.AD_CoinGift, "Item", "恐龙解锁金币不足");
        }
        else
        { 
            PlayerInfoParam playerInfo = PlayerData.Instance.playerData.playerInfo;
            // Coins are deducted before the unlock and the Refresh that hides the buy button.
            PlayerData.Instance.Coin -= SelfAnimalData.Instance.GetUnLockValue(id);
            PlayerData.Instance.UnLockDinosaur(id);
            Refresh();
            UIMgr.ShowPanel(PanelType.NewDinosaurPanel, id);
            OnSelect(id);

            string name = SelfAnimalData.Instance.GetName(id) + (id % 10);
            CollectInfoEvent.SendEvent(EventType.Get_Dinosaur, "Name", name);
            CollectInfoEvent.SendEvent(EventType.PointsLevel, "Level", PlayerData.Instance.GetUnLockCount().ToString());
            TopInfoPanel.Instance.RefreshCoin();
            CollectInfoEvent.SendEvent(EventType.gt_cost_coins, "coin_num", cost.ToString(), "dragon_id", id.ToString(), "coin_left", playerInfo.coin.ToString());
            CollectInfoEvent.SendEvent(EventType.gt_shoptrade, "item_method", SelfAnimalData.Instance.GetUnLockType(id).ToString(), "item_name", name);
        }

    }

    /// <summary>
    /// Plays the unlock effect on the current item, and on the top panel at that item's world
    /// position.
    /// </summary>
    public void PlayUnLockEffect()
    {
        curItem.PlayUnLockEffect();
        TopInfoPanel.Instance.PlayUnLockEffect(curItem.transform.position);
    }
}
