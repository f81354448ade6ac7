/*
 * Sells every dinosaur as one purchase: the confirm button requests pay item 2, and the callback
 * either closes the panel or, on success, unlocks each dinosaur, saves the all-dinosaurs flag,
 * redraws the dinosaur panel and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using PayBuild;
public class AllDinosaurPanel : BasePanel
{
    public TextMeshProUGUI priceText;

    public override void Init()
    {
        base.Init();
        priceText.text = "88" + LanguageData.Instance.GetText("元");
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

        PayBuildPayManage.Instance.Pay(2, PayCallBack);
    }

    private void PayCallBack(string result)
    {
        // Only the exact string "Success" counts; a failure, a cancel or any other text closes the
        // panel without unlocking anything.
        if (result.CompareTo("Success") != 0)
        {
            Hide();
            return;
        }
        {
            List<string> ids = SingletonBase<SelfAnimalData>.Instance.GetIDList();
            for (int i = 0; i < ids.Count; i++)
            {
                PlayerData.Instance.UnLockDinosaur(int.Parse(ids[i]));
            }

            PlayerData.Instance.playerData.playerInfo.getAllDinosaurs = true;

            DinosaurPanel.Instance.Refresh();

            Hide();
        }
    }
}
