/*
 * Offers a trial of one dinosaur, given as an int id to Show, and compares it with the player's
 * current dinosaur. Show turns off fog and raises shadow quality for the preview, and animates the
 * new-badge in. It shows one tip per stat where the trial is strictly higher, slides those tips in
 * with a light sweep, and replays the sweeps on a loop until Hide. Show also requests a CPAD ad,
 * and the try button passes the id to DinosaurPanel.TryUse.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TryUsePanel : BasePanel
{
    public ShowDinosaurModel showDinasour;
    public RawImage rawImage;
    public GameObject imgCaiDai;
    public TMPro.TextMeshProUGUI textTips;
    public GameObject btnThanks;
    bool canContinue = false;
    public Image iconNew;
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
        // Show starts the light loop again.
        if (lightTween != null) lightTween.Kill();
        GameMgr.Instance.SetDefaultShadowQuality();
        RenderSettings.fog = true;
    }
    IEnumerator UpdateLayout(RectTransform rect)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        yield return new WaitForEndOfFrame();
    }
    int curId = 0;
    public List<GameObject> tips;
    public List<Animator> tipsAnimator;
    public void OnBtnThankClick()
    {
        Hide();
        CollectInfoEvent.SendEvent(EventType.Popup_TryDinosaur, "Item", "关闭");
        MainMenuPanel.Instance.OnStart();
    }
    public VerticalLayoutGroup tipsGroup;
    public List<Image> lights;
    Tween lightTween = null;
    public override void Show(object param)
    {
        base.Show(param);
        if (param == null)
        {
            return;
        }
        RenderSettings.fog = false;
        GameMgr.Instance.SetHighShadowQuality();
        curId = (int)param;
        textTips.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("试用提示"), SingletonBase<SelfAnimalData>.Instance.GetName(curId));
        showDinasour.LoadModel(curId);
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

        int selfDin = SingletonBase<PlayerData>.Instance.playerData.playerInfo.dinasourId;
        List<bool> isShowTips = new List<bool>();
        // Entries 0, 1 and 2 are body size, attack and move speed, and they map to tips and lights
        // by index, so both lists need at least three elements. An equal stat shows no tip.
        isShowTips.Add(SingletonBase<SelfAnimalData>.Instance.GetBodySize(curId) > SingletonBase<SelfAnimalData>.Instance.GetBodySize(selfDin));
        isShowTips.Add(SingletonBase<SelfAnimalData>.Instance.GetAttack(curId) > SingletonBase<SelfAnimalData>.Instance.GetAttack(selfDin));
        isShowTips.Add(SingletonBase<SelfAnimalData>.Instance.GetMoveSpeed(curId) > SingletonBase<SelfAnimalData>.Instance.GetMoveSpeed(selfDin));
        for (int i = 0; i < isShowTips.Count; i++)
        {
            tips[i].gameObject.SetActive(isShowTips[i]);
        }
        // The rebuild runs synchronously up to the coroutine's first yield, so the remaining tips
        // are already repositioned before their slides read localPosition.
        StartCoroutine(UpdateLayout(tipsGroup.GetComponent<RectTransform>()));
        delay = delay + 0.8f;
        for (int i = 0; i < isShowTips.Count; i++)
        {
            if (isShowTips[i])
            {
                // A for loop shares one i across iterations, so the closure captures this copy to
                // light the matching tip.
                int index = i;
                tips[i].transform.DOLocalMoveX(tips[i].transform.localPosition.x + 290f, 0.3f).SetDelay(delay).OnComplete(() =>
                {
                    // Killing the material's tweens before resetting the offset to -0.8 stops an
                    // older sweep from overwriting this one. The new sweep then runs to 0.7 in one
                    // second.
                    lights[index].material.DOKill();
                    lights[index].material.SetTextureOffset("_MaskTex", new Vector2(-0.8f, 0));
                    lights[index].material.DOOffset(new Vector2(0.7f, 0), "_MaskTex", 1f);
                });
                // The first shown tip starts at 1.0 s, and each later shown tip starts 0.2 s after
                // the previous one.
                delay = delay + 0.2f;
            }
        }
        if (lightTween != null)
        {
            lightTween.Kill();
        }
        float timeCount = 0;
        // This tween only counts a dummy float from 0 to 1 over 3 s as a timer. After a 3 s delay,
        // each finished loop replays the sweeps, staggered by 0.3 s per slot index.
        lightTween = DOTween.To(()=> timeCount, (value) => { timeCount = value; }, 1 , 3f).OnStepComplete(() =>
        {
            for (int i = 0; i < isShowTips.Count; i++)
            {
                if (isShowTips[i])
                {
                    lights[i].material.DOKill();
                    lights[i].material.SetTextureOffset("_MaskTex", new Vector2(-0.8f, 0));
                    lights[i].material.DOOffset(new Vector2(0.7f, 0), "_MaskTex", 1f).SetDelay(i * 0.3f);
                }
            }
        }).SetLoops(-1).SetDelay(3);
        delay += BuildSetting.Instance.ShowGetBtnDelayTime;
        // Worked example: with two tips shown and ShowGetBtnDelayTime 1, delay is 1.0 + 0.4 + 1 =
        // 2.4, so the button appears at 0.2 + 0.56 + 2.4 = 3.16 s.
        showSequence.AppendInterval(delay)
            .AppendCallback(() => {
            btnThanks.gameObject.SetActive(true);
            btnThanks.GetComponent<TMPro.TextMeshProUGUI>().DOFade(0, 0.2f).From();
        });
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.TryUesPanel, null, false);
    }
    public void OnTryUseClick()
    {
        DinosaurPanel.Instance.TryUse(curId);
        Hide();
        CollectInfoEvent.SendEvent(EventType.Popup_TryDinosaur, "Item", "试用", "Name", SingletonBase<SelfAnimalData>.Instance.GetName(curId));
    }
}
