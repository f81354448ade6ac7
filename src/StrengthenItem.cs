/*
 * One upgrade row for a stat id. SetData reads the current level and the next level's price and
 * fills in the icon, level, price and current multiplier. Pressing the row runs OnClick, which
 * stops at max level, plays a reward video in ad mode, or otherwise spends coins; the row stays
 * dimmed and stretched until it is released. Upgrades go through PlayerData, refresh the main menu
 * and send analytics. UpgradeByGuide upgrades for free and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core;
using DG.Tweening;

public class StrengthenItem : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    private int index;
    public GameObject redDot;
    /// <summary>
    /// 图标
    /// </summary>
    public Image iconImg;
    /// <summary>
    /// 等级
    /// </summary>
    public TextMeshProUGUI textLv;
    /// <summary>
    /// 升级信息
    /// </summary>
    public TextMeshProUGUI textInfo;
    public TextMeshProUGUI textCoin;

    public GameObject coinGO;
    /// <summary>
    /// 属性id
    /// </summary>
    private int typeId;

    /// <summary>
    /// 消耗的金币
    /// </summary>
    private int costCoin;
    /// <summary>
    /// 当前等级
    /// </summary>
    private int lvl;

    /// <summary>
    /// 广告更新
    /// </summary>
    public GameObject objAD;
    public TextMeshProUGUI textUpGrade;
    public TextMeshProUGUI textValue;
    public GameObject objMaxLv;

    public Image[] effImgs;

    public void SetData(int id)
    {
        typeId = id;
        string iconName = SingletonBase<IntensifyData>.Instance.GetIconName(typeId);
        string name = LanguageData.Instance.GetText(SingletonBase<IntensifyData>.Instance.GetName(typeId));
        lvl = SingletonBase<PlayerData>.Instance.GetIntensifyLvl(typeId);


        float prop = 0;
        int nextLvl = lvl + 1;
        // The price looked up is for the next level, capped at MaxLevel: level 29 shows the price
        // of 30, and level 30 looks up 30 again, although its coin display is hidden below.
        nextLvl = nextLvl > MaxLevel ? MaxLevel : nextLvl;
        IntensifyPropertyData.Instance.GetCoinAndProperty(typeId, nextLvl, out costCoin, out prop);

        Sprite sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
        iconImg.sprite = sprite;
        textLv.text = lvl.ToString();
        textInfo.text = name;
        textCoin.text = costCoin.ToString();
        // RefreshByGuide turns the ad object on and sets the label text. SetUpgrade(false) then
        // switches back to coin mode, so only the label text remains from that call.
        RefreshByGuide(true);

        bool isEnoughCoin = PlayerData.Instance.Coin >= costCoin;
        redDot.gameObject.SetActive(isEnoughCoin);

        objMaxLv.SetActive(false);

        SetUpgrade(false);
        // At max level the price, red dot and ad button are hidden and the max badge is shown,
        // overriding the states set above.
        if (lvl >= MaxLevel)
        {
            coinGO.SetActive(false);
            redDot.SetActive(false);
            objAD.SetActive(false);
            objMaxLv.SetActive(true);
        }


        int currentCost = 0;
        float prongerty = 1;
        int currentLvl = SingletonBase<PlayerData>.Instance.GetIntensifyLvl(typeId);
        IntensifyPropertyData.Instance.GetCoinAndProperty(typeId, currentLvl, out currentCost, out prongerty);
        // The multiplier shown is the current level's value, not the next level's.
        textValue.text = "x" + prongerty;
    }
    private void Start()
    {
        // Replaces the inspector array with every Image under this object, including one on the
        // object itself, so the press tint covers the whole row.
        effImgs = this.gameObject.GetComponentsInChildren<Image>();
    }
    /// <summary>
    /// 看看当前金币是否足够可以升级
    /// </summary>
    /// <returns></returns>
    public int CheckUpgradeCoin()
    {
        if (PlayerData.Instance.Coin >= costCoin)
        {
            // -1 means the upgrade is affordable; otherwise the full price is returned, not the
            // shortfall.
            return -1;
        }
        return costCoin;
    }

    private bool upgradeByAd;

    public const int MaxLevel = 30;

    /// <summary>
    /// 设置为广告升级
    /// </summary>
    public void SetUpgrade(bool isByAd)
    {
        upgradeByAd = isByAd;
        objAD.SetActive(upgradeByAd);
        coinGO.SetActive(!upgradeByAd);
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        // Kills tweens still running on the transform, so a quick repeat press doesn't fight the
        // release bounce.
        gameObject.transform.DOKill();
        OnClick();


        for (int i = 0; i < effImgs.Length; i++)
        {
            effImgs[i].DOKill();
            // Tints every image to 80% grey over 0.2 s; ResetImage fades them back to white.
            effImgs[i].DOColor(new Color(0.8f, 0.8f, 0.8f, 1f), 0.2f);
        }

        gameObject.transform.DOScale(new Vector3(1.02f, 1.16f, 1f), 0.13f).SetEase(Ease.OutSine);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        ResetImage();
    }
    public void ResetImage()
    {
        for (int i = 0; i < effImgs.Length; i++)
        {
            effImgs[i].DOColor(new Color(1, 1, 1, 1), 0.2f);
        }
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(new Vector3(0.99f, 0.96f, 1f), 0.14f).SetEase(Ease.OutSine));
        sequence.Append(transform.DOScale(new Vector3(1f, 1f, 1f), 0.03f).SetEase(Ease.InSine));
    }
    public void OnClick()
    {
        // Checks run in this order: max level, then ad mode, then coins. Ad mode therefore never
        // looks at the balance, and the action fires on press rather than on release.
        if (lvl >= MaxLevel)
        {
            TipsTool.Instance.ShowTip(LanguageData.Instance.GetText("属性已满级"));
            return;
        }
        if (upgradeByAd)
        {
            UpgradeByAd();
            return;
        }
        if (costCoin > PlayerData.Instance.Coin)
        {
            TipsTool.Instance.ShowTip(LanguageData.Instance.GetText("金币不足"));
            return;
        }
        UpgradeByCoin();
        if (BuildSetting.Instance.adChannel == AdChannelsType.VIVO)
        {
            // On the VIVO channel every fifth coin upgrade sends an ad event, with the count saved
            // in PlayerPrefs.
            int count = PlayerPrefs.GetInt("SkillCount", 0);
            count++;
            if (count >= 5)
            {
                ADInterface.Instance.SendADEvent(ADType.CPAD, ADSpot.StrenghenCount);
                count = 0;
            }
            PlayerPrefs.SetInt("SkillCount", count);
        }
    }

    /// <summary>
    /// 用金币升级
    /// </summary>
    private void UpgradeByCoin()
    {
        PlayerData.Instance.Coin -= costCoin;
        PlayerData.Instance.UpgreadeIntensifyLvl(typeId);

        string dataName = SingletonBase<IntensifyData>.Instance.GetName(typeId);
        TipsTool.Instance.ShowTip(LanguageData.Instance.GetText(SingletonBase<IntensifyData>.Instance.GetTipsKey(typeId)));
        MainMenuPanel.Instance.RefreshStrength();
        Statistic(typeId, "Coin");

        Debug.Log("BuildSetting.Instance.adChannel=" + BuildSetting.Instance.adChannel);
        if (BuildSetting.Instance.adChannel == AdChannelsType.OPPO)
        {
            ADInterface.Instance.SendADEvent(ADType.CPAD, ADSpot.GoldUpgrade);
        }

        // coin_left is read after the deduction, so it reports the balance that remains.
        CollectInfoEvent.SendEvent(EventType.gt_cost_coins
            , "coin_num", costCoin.ToString()
            , "strength", typeId.ToString()
            , "coin_left", PlayerData.Instance.Coin.ToString());
    }

    /// <summary>
    /// With showAdIcon the label gets a TextMeshPro inline sprite tag in front of the localized
    /// text. Either way the row takes the ad-button look, but upgradeByAd is left unchanged.
    /// </summary>
    public void RefreshByGuide(bool showAdIcon)
    {
        if (showAdIcon)
            textUpGrade.text = "<sprite=\"Ad\" index=0>" + LanguageData.Instance.GetText("升级");
        else
            textUpGrade.text = LanguageData.Instance.GetText("升级");
        objAD.SetActive(true);
        coinGO.SetActive(false);
    }
    public void UpgradeByGuide()
    {
        PlayerData.Instance.UpgreadeIntensifyLvl(typeId);
        string dataName = SingletonBase<IntensifyData>.Instance.GetName(typeId);
        TipsTool.Instance.ShowTip(LanguageData.Instance.GetText(SingletonBase<IntensifyData>.Instance.GetTipsKey(typeId)));
        // Redraws the row from the new level, which also puts it back into coin mode.
        SetData(typeId);
    }
    /// <summary>
    /// 用广告升级
    /// </summary>
    private void UpgradeByAd()
    {
        ADSpot spot = ADSpot.StrengthAttack;
        // Stat ids 1 and 2 each have their own ad spot; every other id, 3 included, uses the
        // coin-range spot.
        if (typeId == 1)
        {
            spot = ADSpot.StrengthAttack;
        }
        else if (typeId == 2)
        {
            spot = ADSpot.StrengthGrow;
        }
        else
        {
            spot = ADSpot.StrengthCoinRange;
        }

        AdManager.Instance.ShowAD(ADType.RewardVideoAD, spot, (bool isOk) =>
        {
            // The press visuals are reset whether or not the video succeeded.
            ResetImage();
            if (!isOk)
            {
                return;
            }
            PlayerData.Instance.UpgreadeIntensifyLvl(typeId);
            string dataName = SingletonBase<IntensifyData>.Instance.GetName(typeId);

            TipsTool.Instance.ShowTip(LanguageData.Instance.GetText(SingletonBase<IntensifyData>.Instance.GetTipsKey(typeId)));

            PlayerData.Instance.playerData.intensifyData.strengthAdPlayCount++;

            MainMenuPanel.Instance.RefreshStrength();
            Statistic(typeId, "AD");
        }, false);

        // Opens right after the video is requested, when payments are on and no-ads hasn't been
        // bought.
        if (BuildSetting.Instance.payEnable && !PlayerData.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel, null);
        }
    }
    private void Statistic(int typeId, string upgradeType)
    {
        // Only ids 1 to 3 send an event. The level reported is the lvl field, which holds whatever
        // SetData last read.
        if (typeId == 1)
            CollectInfoEvent.SendEvent(EventType.Upgrade_Attack, "Level", lvl.ToString(), "Item", upgradeType);
        else if (typeId == 2)
            CollectInfoEvent.SendEvent(EventType.Upgrade_GrowthSpeed, "Level", lvl.ToString(), "Item", upgradeType);
        else if (typeId == 3)
            CollectInfoEvent.SendEvent(EventType.Upgrade_CoinScope, "Level", lvl.ToString(), "Item", upgradeType);
    }
}
