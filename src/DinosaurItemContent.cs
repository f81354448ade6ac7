/*
 * Heads one rarity section of the dinosaur panel. Init sets the section's title and lock tip from
 * its rarity. A successful rewarded ad in OnUnLockADClick adds to the player's ad count for that
 * rarity. DinosaurPanel then re-checks area locks, refreshes its items and the data is saved.
 * RefreshUnlockSlider shows progress toward the ad count that BuildSetting requires.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DinosaurItemContent : MonoBehaviour
{
    public GameObject Content;
    public TextMeshProUGUI textPttitle;

    public GameObject imgLock;
    public TextMeshProUGUI textLockTip;

    public GameObject objADBG;
    public Slider sliderUnLock;
    public TextMeshProUGUI textUnLockProgress;

    RareType rareType;

    public void Init(RareType rareType)
    {
        this.rareType = rareType;
        textPttitle.SetText(GetTitleByRere(rareType));
        textLockTip.SetText(GetUnLockTipByRere(rareType));
    }

    public void Refresh()
    {

    }

    public void SetObjAD(bool show)
    {
        // The ad background is optional; sections without one ignore this call.
        if (objADBG != null)
        {
            objADBG.SetActive(show);
        }
    }

    /// <summary>
    /// Example: a count of 2 with 5 required shows "2/5" and sets the slider to 0.4. The 1f factor
    /// keeps the division in floating point.
    /// </summary>
    public void RefreshUnlockSlider(int count)
    {
        var need = BuildSetting.Instance.DinosaurAreaUnlockADCount;
        textUnLockProgress.text = string.Format("{0}/{1}", count, need);
        sliderUnLock.value = count * 1f / need;
    }

    public void OnImgLockClick()
    {
        // Completing running tweens first puts the header back, so repeated clicks neither stack
        // shakes nor drift the position.
        gameObject.transform.DOKill(true);
        gameObject.transform.DOShakePosition(1.2f, new Vector3(10, 14, 0), 10, 90, true);
    }

    public void OnUnLockADClick()
    {
        // Acts only on success. Locks are re-checked before the items refresh, so the cards see
        // the new area state, and the data is saved before the analytics event is sent.
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.UnlockQuality, isSuccess =>
        {
            if (isSuccess)
            {
                SingletonBase<PlayerData>.Instance.AddDinosaurAreaUnlockADCount(rareType);
                DinosaurPanel.Instance.CheckAreaLock();
                DinosaurPanel.Instance.RefreshAllItem();
                SingletonBase<PlayerData>.Instance.SaveData();

                CollectInfoEvent.SendEvent(EventType.AD_UnlockQuality, "Name", GetTitleByRere(rareType));
            }
        }, false);

        // Runs right after the ad request, whatever its outcome. It offers the no-ads panel when
        // payments are on and that option has not been bought.
        if (BuildSetting.Instance.payEnable && !SingletonBase<PlayerData>.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel, null);
        }
    }

    /// <summary>
    /// GENERAL gets no white colour tag; the other four rarities are prefixed with one.
    /// </summary>
    string GetTitleByRere(RareType rareType)
    {
        switch (rareType)
        {
            case RareType.GENERAL:
                return SingletonBase<LanguageData>.Instance.GetText("普通");
            case RareType.RARE:
                return "<color=white>" + SingletonBase<LanguageData>.Instance.GetText("稀有");
            case RareType.EPIC:
                return "<color=white>" + SingletonBase<LanguageData>.Instance.GetText("史诗");
            case RareType.LEGEND:
                return "<color=white>" + SingletonBase<LanguageData>.Instance.GetText("传说");
            case RareType.SPECIAL:
                return "<color=white>" + SingletonBase<LanguageData>.Instance.GetText("特殊");
        }
        return "";
    }

    /// <summary>
    /// Only RARE, EPIC and LEGEND have a tip, each formatted with the same areaUnLockCount.
    /// GENERAL, SPECIAL and unknown rarities return an empty tip.
    /// </summary>
    string GetUnLockTipByRere(RareType rareType)
    {
        switch (rareType)
        {
            case RareType.GENERAL:
                return "";
            case RareType.RARE:
                return string.Format(SingletonBase<LanguageData>.Instance.GetText("购买N个普通恐龙后解锁"), BuildSetting.Instance.areaUnLockCount);
            case RareType.EPIC:
                return string.Format(SingletonBase<LanguageData>.Instance.GetText("购买N个稀有恐龙后解锁"), BuildSetting.Instance.areaUnLockCount);
            case RareType.LEGEND:
                return string.Format(SingletonBase<LanguageData>.Instance.GetText("购买N个史诗恐龙后解锁"), BuildSetting.Instance.areaUnLockCount);
            case RareType.SPECIAL:
                return "";
        }
        return "";
    }
}
