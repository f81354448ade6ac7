using System;
using UnityEngine;

/// <summary>
/// 广告接口. Passes ad requests to the phone's side: LorbetraSdkUtil on Android, IOSManager on
/// iOS. The spot's name is the position name, so the host's answer reaches the right callback.
/// </summary>
public class ADInterface : MonoSingletonBase<ADInterface>
{
    private bool IsIOS
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer; }
    }

    /// <summary>
    /// Creates the object that receives the host's answers, under the name the host calls.
    /// </summary>
    public override void Init()
    {
        if (IsIOS)
        {
            IOSManager.Instance.Init();
        }
        else
        {
            LorbetraSdkUtil.GetInstance();
        }
    }

    /// <summary>
    /// 广告位是否开启
    /// </summary>
    public bool IsADEnable(ADSpot adSpot)
    {
        if (IsIOS) return true;
        return LorbetraSdkUtil.GetInstance().IsEnabledAd(adSpot.ToString());
    }

    /// <summary>
    /// 请求广告，不关心结果（插屏、场景广告）
    /// </summary>
    public void SendADEvent(ADType adType, ADSpot adSpot)
    {
        if (IsIOS)
        {
            IOSManager.Instance.ShowAds(adSpot);
        }
        else
        {
            LorbetraSdkUtil.GetInstance().CreateAd(adSpot.ToString());
        }
    }

    /// <summary>
    /// 请求视频广告，callback 为 true 表示看完. The waiting panel shows until the host answers
    /// (on Android CreateAd shows it); the answer hides it. A watched video counts for the
    /// red-packet task (WatchVideoCount).
    /// </summary>
    public void SendADVideoEvent(ADType adType, ADSpot adSpot, Action<bool> callback)
    {
        callback += isSuccess =>
        {
            if (isSuccess) PlayerPrefs.SetInt(GlobalVariableInfor.WatchVideoCount, GlobalVariableInfor.GetWatchVideoCount() + 1);
        };
        if (IsIOS)
        {
            UIMgr.ShowPanel(PanelType.WaitingPanel);
            IOSManager.Instance.ShowAds(adSpot, callback);
        }
        else
        {
            LorbetraSdkUtil.GetInstance().CreateAd(adSpot.ToString(), callback);
        }
    }
}
