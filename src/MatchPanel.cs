/*
 * Shows the matchmaking screen that fills eight slots with random dinosaur entries while a
 * searching text animates. Init loads the eight MatchItem objects once. Show draws a distinct
 * entry for each slot from a copy of GameMgr's list, reveals slots with a non-zero ctlId after a
 * random delay, reveals the rest at once, and shows a random prop tip. Hide stops the dot timer
 * and any pending reveal timers.
 */
using DG.Tweening;
using QFramework;
using System;
using System.Collections.Generic;
using UnityEngine;

[ClassName("MatchPanel")]
[Group("DontDestroy")]
public class MatchPanel : BasePanel
{
    [Label("匹配节点")]
    public Transform container;
    private List<MatchItem> matchItems;
    [Label("搜索文字")]
    public TMPro.TextMeshProUGUI textSearch;
    public readonly int dotCount = 6;
    private long timer;
    private List<long> turnTimers = new List<long>();

    public GameObject objItemTips;

    [Label("tips文字")]
    public TMPro.TextMeshProUGUI textItemTips;
    [Label("tips图片")]
    public UnityEngine.UI.Image imgItemIcon;

    /// <summary>
    /// Paired by index into three delay bands: band 1 picks a reveal delay between 0.7 and 3
    /// seconds.
    /// </summary>
    List<float> mins = new List<float>() { 0.3f, 0.7f, 2 };
    List<float> maxs = new List<float>() { 2.2f,3, 4 };

    public override void Init()
    {
        base.Init();
        matchItems = new List<MatchItem>();

        // The slot count is fixed at eight here, independent of how many entries GameMgr holds.
        for (int i = 0; i < 8; i++)
        {
            RectTransform go = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem("MatchItem").GetComponent<RectTransform>();
            go.SetParent(container);
            matchItems.Add(go.GetComponent<MatchItem>());
        }
    }

    public override void Show(object param)
    {
        base.Show(param);


        // Drawing from a copy and removing each pick keeps the eight slots distinct, so the list
        // needs at least eight entries.
        List<DinosaurInfoParam> dinosourInfoList = new List<DinosaurInfoParam>(GameMgr.Instance.dinosourInfoList);
        for (int i = 0; i < matchItems.Count; i++)
        {
            DinosaurInfoParam data = dinosourInfoList[UnityEngine.Random.Range(0, dinosourInfoList.Count)];
            matchItems[i].Init(data);
            int index = i;
            if (data.ctlId != 0)
            {
                int r = UnityEngine.Random.Range(0, 3);
                // Each reveal timer's handle is stored so Hide can cancel reveals that have not
                // fired yet.
                turnTimers.Add(TimerMgr.StartSimpletTimer(UnityEngine.Random.Range(mins[r], maxs[r]), () => { matchItems[index].Turn(); }));
            }
            else
            {
                matchItems[index].TurnImmediate();
            }
            dinosourInfoList.Remove(data);
        }

        int curDotCount = 0;
        textSearch.text = SingletonBase<LanguageData>.Instance.GetText("Searching");
        // Adds one dot every 0.2 s. After six dots the text resets on the seventh tick, so a cycle
        // lasts 1.4 s. The timer handle is stopped in Hide, with the reveals still to come.
        timer = TimerMgr.StartRepeatTimer(0f, 0.2f, int.MaxValue, () =>
        {
            if (++curDotCount > dotCount)
            {
                textSearch.text = SingletonBase<LanguageData>.Instance.GetText("Searching");
                curDotCount = 0;
            }
            else
            {
                textSearch.text += ".";
            }
        }, () => { });

        ShowPropTips();

        if (BuildSetting.Instance.adChannel == AdChannelsType.VIVO)
        {
            MonoSingletonBase<ADInterface>.Instance.SendADEvent(ADType.CPAD, ADSpot.MatchPanel);
        }

    }

    private void ShowPropTips()
    {
        List<string> idlist = SingletonBase<MatchTipsData>.Instance.GetIDList();
        int index = UnityEngine.Random.Range(0, idlist.Count);
        // The IDs come back as strings and are parsed to ints; a non-numeric entry would make
        // int.Parse throw.
        int id = int.Parse(idlist[index]);
        imgItemIcon.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.IO, SingletonBase<MatchTipsData>.Instance.GetIconName(id));
        textItemTips.text = SingletonBase<LanguageData>.Instance.GetText( SingletonBase<MatchTipsData>.Instance.GetKey(id));
        imgItemIcon.SetNativeSize();

        // The tip slides in from x = -1800 after a 0.45 s delay over 0.45 s, and the scale pop
        // starts at 0.9 s, just as the slide ends.
        objItemTips.transform.DOMoveX(-1800, 0.45f).From().SetDelay(0.45f).SetEase(Ease.OutQuad);
        var seq = DOTween.Sequence();
        seq.Append(objItemTips.transform.DOScale(new Vector3(1.05f, 1.02f, 0), 0.26f).SetEase(Ease.OutQuart));
        seq.Append(objItemTips.transform.DOScale(new Vector3(1f, 1f, 0), 0.1f).SetEase(Ease.OutQuart));
        seq.SetDelay(0.9f);

        
    }

    private void Update()
    {
        
    }
    

    public override void Hide()
    {
        base.Hide();
        TimerMgr.StopTimer(timer);
        // The list is cleared after stopping so the next Show collects only its own handles.
        turnTimers.ForEach(TimerMgr.StopTimer);
        turnTimers.Clear();
    }

    public void OnCloseClick()
    {
        Hide();
        GameMgr.Instance.StopMatch();
        UIMgr.HidePanel(PanelType.MatchPanel);
        UIMgr.ShowPanel(PanelType.MainMenuPanel);
        UIMgr.ShowPanel(PanelType.TopInfoPanel);
        // Guide 101 matches the GuideInfoCollect added to the main menu's start button.
        MonoSingletonBase<GuideEvent>.Instance.CheckGuide(101, true);
    }
}
