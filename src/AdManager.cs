/// <summary>
/// Description  : 广告管理
/// </summary>
using System;
using UnityEngine;

public class AdManager : MonoSingletonBase<AdManager>
{
    /// <summary>
    /// Gate for ShowAD. Until SetReady is called, every ShowAD call reports false to its callback
    /// and sends no statistics.
    /// </summary>
    private bool isReady;
    /// <summary>
    /// Written by each ready ShowAD call and read later by AdSuccessStatistics. It holds only the
    /// most recent call's isAuto value, so overlapping ads share one flag.
    /// </summary>
    private bool isCurAdAutoShow;
    public bool IsShowAdIcon
    {
        get
        {
            // Read from the BuildSetting asset on every access, so changes to the asset take
            // effect without caching here.
            return BuildSetting.Instance.IsShowAdIcon;
        }
    }
    public override void Init()
    {
        
    }

    /// <summary>
    /// One-way switch: nothing in this class sets isReady back to false.
    /// </summary>
    public void SetReady()
    {
        isReady = true;
    }
    public bool IsEanble(ADType adType, ADSpot adSpot)
    {
        // Ignores both arguments and consults neither BuildSetting nor ADInterface, unlike the
        // one-argument overload.
        return true;
    }
    public bool IsEanble(ADSpot adSpot)
    {
        // The global build switch overrides everything; only when it is on does the per-spot
        // answer come from ADInterface.
        if (!BuildSetting.Instance.adEnable) return false;
        return ADInterface.Instance.IsADEnable(adSpot);
    }
    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="adType">广告类型</param>
    /// <param name="adSpot">广告位</param>
    /// <param name="callback">回掉函数</param>
    /// <param name="isAuto">是否自动弹出广告</param>
    public void ShowAD(ADType adType,ADSpot adSpot,Action<bool> callback=null,bool isAuto=false)
    {
        if (!isReady)
        {
            // No statistics are sent for calls made before SetReady, because this return comes
            // before AdShowStatistics.
            callback?.Invoke(false);
            return;
        }
        
        // This is set before the early returns below. A call that ends up showing nothing still
        // changes which flag AdSuccessStatistics will see.
        isCurAdAutoShow = isAuto;
        // The "show" statistics are sent before the channel and default-pass checks. A show is
        // therefore recorded even when no ad is requested afterwards.
        AdShowStatistics(adSpot);
        // On the VIVO channel, scene video ads without a reward callback are not shown.
        if(BuildSetting.Instance.adChannel== AdChannelsType.VIVO && adType== ADType.SceneVideoAD && callback == null)
        {
            return;
        }
        // With the default-pass switch on, the callback gets true at once and ADInterface is never
        // called. A call without a callback does nothing further.
        if (BuildSetting.Instance.adDefaultEnable)
        {
            if (callback != null) callback(true);
            return;
        }


        // A callback selects the video path, which can report the result back. Without one, the ad
        // is requested and nothing waits for a result.
        if (callback!=null)
        {
            ADInterface.Instance.SendADVideoEvent(adType, adSpot, callback);
        }
        else
        {
            ADInterface.Instance.SendADEvent(adType, adSpot);
        }
    }
    /// <summary>
    /// Spots with a dedicated event get a "show" event with value "1". Any spot not listed in the
    /// switch falls through and gets only the generic event at the end.
    /// </summary>
    private  void AdShowStatistics(ADSpot adSpot)
    {
        switch (adSpot)
        {
            case ADSpot.CoinGift:
                CollectInfoEvent.SendEvent(EventType.AD_Coin, "show", "1");
                break;
            case ADSpot.TryUseDinosaur:
                CollectInfoEvent.SendEvent(EventType.AD_Try, "show", "1");
                break;
            case ADSpot.CoinReward:
                CollectInfoEvent.SendEvent(EventType.AD_NewDioCoin, "show", "1");
                break;
            case ADSpot.DoubleReward:
                CollectInfoEvent.SendEvent(EventType.AD_DoubleCoin, "show", "1");
                break;
            case ADSpot.DoubleScore:
                CollectInfoEvent.SendEvent(EventType.AD_DoublePoints, "show", "1");
                break;
            case ADSpot.CoinRange:
                CollectInfoEvent.SendEvent(EventType.AD_StartCoin, "show", "1");
                break;
            case ADSpot.TryDinosaurPopup:
                CollectInfoEvent.SendEvent(EventType.AD_TryDinosaurPopup, "show", "1");
                break;
            case ADSpot.UnLockDinosaur1:
                CollectInfoEvent.SendEvent(EventType.AD_UnLockDinosaur1, "show", "1");
                break;
            case ADSpot.UnLockDinosaur2:
                CollectInfoEvent.SendEvent(EventType.AD_UnLockDinosaur2, "show", "1");
                break;
            case ADSpot.UnLockDinosaur3:
                CollectInfoEvent.SendEvent(EventType.AD_UnLockDinosaur3, "show", "1");
                break;
            case ADSpot.CrownDraw:
                CollectInfoEvent.SendEvent(EventType.AD_CrownDraw, "show", "1");
                break;
            case ADSpot.MaxDinosaur:
                CollectInfoEvent.SendEvent(EventType.AD_Statistics_MaxDinosaur, "show", "1");
                break;
            case ADSpot.UnlockQuality:
                CollectInfoEvent.SendEvent(EventType.AD_Statistics_UnlockQuality, "show", "1");
                break;
            case ADSpot.LostGold:
                CollectInfoEvent.SendEvent(EventType.AD_Statistics_LostGold, "show", "1");
                break;

        }

        // CollectInfoEvent flattens these pairs, for example for CoinGift into
        // "ad_type-x|ad_postion-CoinGift".
        CollectInfoEvent.SendEvent(EventType.ad_click_game, "ad_type", "x", "ad_postion", adSpot.ToString());
    }
    public void AdSuccessStatistics(string adSpotName)
    {
        // Resets the player's count of plays without an ad on every successful ad, auto-shown or
        // not.
        PlayerData.Instance.ClearNoAdPlay();
        if (!isCurAdAutoShow)//不是自动弹广告的
        {
            // WatchAd mission progress goes up by one only when the last ShowAD was not
            // auto-shown.
            MissionMgr.Instance.CheckMission(MissionType.WatchAd, 1, true);
        }
        // adSpotName must be an ADSpot name, case ignored. Enum.Parse throws on any other string.
        switch ((ADSpot)Enum.Parse(typeof(ADSpot), adSpotName, true))
        {
            case ADSpot.CoinGift:
                CollectInfoEvent.SendEvent(EventType.AD_Coin, "finish", "1");
                break;
            case ADSpot.TryUseDinosaur:
                CollectInfoEvent.SendEvent(EventType.AD_Try, "finish", "1");
                break;
            case ADSpot.CoinReward:
                CollectInfoEvent.SendEvent(EventType.AD_NewDioCoin, "finish", "1");
                break;
            case ADSpot.DoubleReward:
                CollectInfoEvent.SendEvent(EventType.AD_DoubleCoin, "finish", "1");
                break;
            case ADSpot.DoubleScore:
                CollectInfoEvent.SendEvent(EventType.AD_DoublePoints, "finish", "1");
                break;
            case ADSpot.CoinRange:
                CollectInfoEvent.SendEvent(EventType.AD_StartCoin, "finish", "1");
                break;
            case ADSpot.TryDinosaurPopup:
                CollectInfoEvent.SendEvent(EventType.AD_TryDinosaurPopup, "finish", "1");
                break;
            case ADSpot.UnLockDinosaur1:
                CollectInfoEvent.SendEvent(EventType.AD_UnLockDinosaur1, "finish", "1");
                break;
            case ADSpot.UnLockDinosaur2:
                CollectInfoEvent.SendEvent(EventType.AD_UnLockDinosaur2, "finish", "1");
                break;
            case ADSpot.UnLockDinosaur3:
                CollectInfoEvent.SendEvent(EventType.AD_UnLockDinosaur3, "finish", "1");
                break;
            case ADSpot.CrownDraw:
                CollectInfoEvent.SendEvent(EventType.AD_CrownDraw, "finish", "1");
                break;
            case ADSpot.MaxDinosaur:
                CollectInfoEvent.SendEvent(EventType.AD_Statistics_MaxDinosaur, "finish", "1");
                break;
            case ADSpot.UnlockQuality:
                CollectInfoEvent.SendEvent(EventType.AD_Statistics_UnlockQuality, "finish", "1");
                break;
            case ADSpot.LostGold:
                CollectInfoEvent.SendEvent(EventType.AD_Statistics_LostGold, "finish", "1");
                break;
        }

        // Uses adSpotName exactly as given, not the parsed enum name. An input of "coingift"
        // reaches this event in lowercase, while the switch above still matches CoinGift.
        CollectInfoEvent.SendEvent(EventType.ad_click_reward, "ad_type", "x", "ad_postion", adSpotName);
    }
}
