/// <summary>
/// Offers a doubled reward: Cancel hides, Sure plays a rewarded video and, only on success, hides
/// and calls GameOverPanel's double-award callback; pay builds lacking no-ad also open NoAdPanel
/// immediately.
/// </summary>
public class DoubleCoinPanel : BasePanel
{
    public override void Init()
    {
        base.Init();
    }

    public override void Show()
    {
        base.Show();
    }

    public void CancleClick()
    {
        Hide();
    }

    public void SureClick()
    {
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RewardVideoAD, ADSpot.DoubleReward, (isSuccess) =>
        {
            if(!isSuccess)
            {
                return;
            }
            Hide();
            GameOverPanel.Instance.DoubleClickAwardCallback(isSuccess);
        });

        if (BuildSetting.Instance.payEnable && !PlayerData.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel);
        }
    }
}
