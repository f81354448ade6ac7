/*
 * Sells ad removal. SureClick starts payment for product 1. The callback sets getNoAd only when
 * the result is exactly "Success", and it hides the panel either way.
 */
using UnityEngine;
using PayBuild;
using TMPro;
public class NoAdPanel : BasePanel {

    public TextMeshProUGUI priceText;

    public override void Init()
    {
        base.Init();
        priceText.text = "18" + SingletonBase<LanguageData>.Instance.GetText("元");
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
        AudioManager.Instance.PlaySound(SoundName.Click);
        PayBuildPayManage.Instance.Pay(1, PayCallBack);
    }
    void PayCallBack(string result)
    {
        // Any result other than "Success" closes the panel without granting anything.
        if (result.CompareTo("Success") != 0)
        {
            Hide();
            return;
        }

        SingletonBase<PlayerData>.Instance.playerData.playerInfo.getNoAd = true;

        Hide();
    }
}
