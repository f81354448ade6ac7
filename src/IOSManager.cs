/*
 * Stores the ad position and optional callback from the latest ShowAds call; ShowAds itself starts
 * no ad here. AdsCallBack then answers that callback. "Success" counts as success and also records
 * a statistic for the stored position, and any other string counts as failure.
 */
using System;
using UnityEngine;

public class IOSManager : MonoSingletonBase<IOSManager>
{
    // 不为空，表示正在加载广告，禁用所有按钮点击
    private Action<bool> adsAction = null;

    ADSpot adSpot;

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.name = "IOSManager";
    }

    /// <summary>
    /// 上传事件
    /// </summary>
    public void SendEvent(string eventName, string eventParam)
    {
    }

    public void ShowAds(ADSpot adsType)
    {
        adsAction = null;
        adSpot = adsType;
    }

    public void ShowAds(ADSpot adsType, Action<bool> adsCB)
    {
        adsAction = adsCB;
        adSpot = adsType;
    }

    /// <summary>
    ///  广告完成后回调 Success=成功回调 其他=失败回调
    /// </summary>
    public void AdsCallBack(string result)
    {
        UIMgr.HidePanel(PanelType.WaitingPanel);
        AudioManager.Instance.UnPauseMusic();

        // The waiting panel and music are restored first, even when no callback is waiting.
        if (this.adsAction == null)
            return;

        if (result.CompareTo("Success") == 0)
        {
            adsAction(true);

            // The statistic uses the position from the most recent ShowAds call.
            AdManager.Instance.AdSuccessStatistics(this.adSpot.ToString());
        }
        else
        {
            adsAction(false);
        }
    }

    /// <summary>
    /// 数据刷新
    /// </summary>
    public void RefreshData()
    {
    }
}
