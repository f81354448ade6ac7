/*
 * Offers a strength upgrade trial for one dinosaur, chosen by an int id passed to Show. Show turns
 * off fog and raises shadow quality for the model preview, fills the tip text and the strength
 * icons, animates the new-badge in, and reveals the thanks button later. Hide puts fog and shadows
 * back. The try button requests a video ad and marks the trial only when the ad reports success.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TryStrengthenPanel: BasePanel
{
    public ShowDinosaurModel showDinasour;
    public RawImage rawImage;
    public GameObject imgCaiDai;
    public TMPro.TextMeshProUGUI textTips;
    public GameObject btnThanks;
    public Image iconNew;
    public List<GameObject> strengthItems;
    public override void Init()
    {
        base.Init();
    }
    public override void Show()
    {
        base.Show();
    }
    public override void Hide()
    {
        base.Hide();
        imgCaiDai.gameObject.SetActive(false);
        GameMgr.Instance.SetDefaultShadowQuality();
        // Hide runs even after a Show that returned early, so fog and default shadows are set back
        // either way.
        RenderSettings.fog = true;
    }
    IEnumerator UpdateLayout(RectTransform rect)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        yield return new WaitForEndOfFrame();
    }
    int curId = 0;
    public void OnBtnThankClick()
    {
        Hide();
        CollectInfoEvent.SendEvent(EventType.AD_MaxDinosaur, "Item", "关闭");
        MainMenuPanel.Instance.OnStart();
    }
    public override void Show(object param)
    {
        base.Show(param);
        if (param == null)
        {
            return;
        }
        RenderSettings.fog = false;
        GameMgr.Instance.SetHighShadowQuality();
        // param must be a boxed int; any other type throws an InvalidCastException here.
        curId = (int)param;
        textTips.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("强化试用提示"), SingletonBase<SelfAnimalData>.Instance.GetName(curId));
        showDinasour.LoadModel(curId);
        // The badge starts far above at y 1300 and stretched. The two sequences below run side by
        // side, one dropping it into place and the other shrinking it.
        iconNew.transform.localPosition = new Vector3(0, 1300, 0);
        iconNew.transform.localScale = new Vector3(2.4f, 2.3f, 1);
        iconNew.gameObject.SetActive(false);
        imgCaiDai.gameObject.SetActive(false);
        btnThanks.gameObject.SetActive(false);

        float delay = 0.2f;

        Sequence showSequence = DOTween.Sequence();
        showSequence.Append(iconNew.transform.DOLocalMoveY(690, 0.38f).SetEase(Ease.InOutQuart));
        showSequence.Append(iconNew.transform.DOLocalMoveY(710, 0.18f).SetEase(Ease.OutQuad));
        showSequence.SetDelay(delay).OnStart(() =>
        {
            iconNew.gameObject.SetActive(true);
        });
        Sequence showSequence2 = DOTween.Sequence();
        showSequence2.Append(iconNew.transform.DOScale(new Vector3(0.7f, 0.7f, 1), 0.4f).SetEase(Ease.InQuad));
        showSequence2.Append(iconNew.transform.DOScale(new Vector3(1f, 1f, 1), 0.13f).SetEase(Ease.OutQuad));
        showSequence2.SetDelay(delay);
        // Worked example: with ShowGetBtnDelayTime 1, the button appears after a 0.2 start delay,
        // 0.56 of movement and a 1.2 interval, which is 1.96 seconds.
        delay += BuildSetting.Instance.ShowGetBtnDelayTime;
        showSequence.AppendInterval(delay);
        showSequence.AppendCallback(() => {
            btnThanks.gameObject.SetActive(true);
            // From makes the label fade in from transparent to its current alpha.
            btnThanks.GetComponent<TMPro.TextMeshProUGUI>().DOFade(0, 0.2f).From();
        });

        for (int i = 0; i < strengthItems.Count; i++)
        {
            // Intensify ids start at 1, so list slot i shows the icon for id i + 1. Each item
            // needs a child named imgIcon.
            var iconName = SingletonBase<IntensifyData>.Instance.GetIconName(i + 1);
            Sprite sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, iconName);
            strengthItems[i].transform.Find("imgIcon").GetComponent<Image>().sprite = sprite;
        }
    }
    public void OnTryStrengthenClick()
    {
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.SceneVideoAD, ADSpot.MaxDinosaur, (isSuccess) => {
            if (isSuccess)
            {
                SingletonBase<PlayerData>.Instance.playerData.playerInfo.adTryStrengthen = true;
                MainMenuPanel.Instance.OnStart();
                CollectInfoEvent.SendEvent(EventType.AD_MaxDinosaur, "Item", "试用","Name", SingletonBase<SelfAnimalData>.Instance.GetName(curId));
            }
        }, false);
        // This offer does not depend on the ad outcome, and the panel hides right after it.
        if (BuildSetting.Instance.payEnable&&!SingletonBase<PlayerData>.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel, null);
        }
        Hide();
    }
}
