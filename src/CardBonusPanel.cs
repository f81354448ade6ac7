/*
 * Shows the player's count of each of the five colored bonus cards and combines one of each into a
 * gold card. Update re-reads the counts every frame into fields and labels, and the combine
 * handler checks and decrements those cached values. A combine writes the reduced counts to
 * PlayerPrefs and spins the light ring with every button locked. It then sets
 * GlobalVariableInfor.GetCardId to GoldCard and spawns the CardCanvas prefab. If any color is
 * missing, it shows a one-second tip instead.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardBonusPanel : MonoBehaviour
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    [SerializeField, Header("返回按钮")]
    private Button m_BackButton;

    /// <summary>
    /// 卡牌集合
    /// </summary>
    [SerializeField, Header("卡牌数量信息")]
    private Text m_RedCardCountText, m_OrangeCardCountText, m_YellowCardCountText, m_GreenCardCountText, m_BlueCardCountText;
    /// <summary>
    /// UpdateCardInfo refreshes these every frame, and CompositeOnClick works from these cached
    /// values rather than reading storage again.
    /// </summary>
    private int redCardsCount, orangeCardsCount, yellowCardsCount, greenCardsCount, blueCardsCount;

    /// <summary>
    /// 光圈
    /// </summary>
    [SerializeField, Header("光圈")]
    private Transform m_LightTrasn;

    /// <summary>
    /// 合成按钮
    /// </summary>
    [SerializeField, Header("合成按钮")]
    private Button m_CompositeButton;

    /// <summary>
    /// 收集按钮
    /// </summary>
    [SerializeField, Header("收集按钮")]
    private Button m_CollectButton;

    /// <summary>
    /// 转盘界面
    /// </summary>
    [SerializeField, Header("转盘页面")]
    private GameObject m_LotteryPanel;

    /// <summary>
    /// 卡牌不足
    /// </summary>
    [SerializeField, Header("卡牌不足")]
    private GameObject m_TipsObj;
    [SerializeField]
    private Text m_TipsText;

    private void Awake()
    {
        m_BackButton.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });

        m_CompositeButton.onClick.AddListener(CompositeOnClick);

        m_CollectButton.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });
    }

    private void OnEnable()
    {
        m_TipsObj.SetActive(false);
    }

    private void Update()
    {
        UpdateCardInfo();
    }

    private void UpdateCardInfo()
    {
        redCardsCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.RedCard);
        orangeCardsCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.OrangeCard);
        yellowCardsCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.YellowCard);
        greenCardsCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.GreenCard);
        blueCardsCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.BlueCard);

        m_RedCardCountText.text = redCardsCount.ToString().Trim();
        m_OrangeCardCountText.text = orangeCardsCount.ToString().Trim();
        m_YellowCardCountText.text = yellowCardsCount.ToString().Trim();
        m_GreenCardCountText.text = greenCardsCount.ToString().Trim();
        m_BlueCardCountText.text = blueCardsCount.ToString().Trim();
    }

    private void CompositeOnClick()
    {
        // A single zero count is enough to refuse the combine, and storage is left untouched.
        if (redCardsCount <= 0 || orangeCardsCount <= 0 || yellowCardsCount <= 0
            || greenCardsCount <= 0 || blueCardsCount <= 0)
        {
            StartCoroutine(ShowTipsContent("未集满五张分红卡"));
            return;
        }

        // Pre-decrement stores the new value and keeps the cached field in step, e.g. a red count
        // of 3 stores 2.
        PlayerPrefs.SetInt(GlobalVariableInfor.RedCard,(--redCardsCount));
        PlayerPrefs.SetInt(GlobalVariableInfor.OrangeCard,(--orangeCardsCount));
        PlayerPrefs.SetInt(GlobalVariableInfor.YellowCard, (--yellowCardsCount));
        PlayerPrefs.SetInt(GlobalVariableInfor.GreenCard,(--greenCardsCount));
        PlayerPrefs.SetInt(GlobalVariableInfor.BlueCard,(--blueCardsCount));

        // Every button stays locked for the whole spin, so the panel cannot be closed and a second
        // combine cannot start mid-animation.
        m_BackButton.interactable = false;
        m_CompositeButton.interactable = false;
        m_CollectButton.interactable = false;
        // -2 * 360 * 15 is -10800 degrees, which is thirty turns about z in 5 seconds;
        // FastBeyond360 makes DOTween spin the full amount instead of taking the shortest path to
        // the end angle.
        m_LightTrasn.DOLocalRotate(Vector3.forward * (-2 * 360 * 15), 5, RotateMode.FastBeyond360).SetEase(Ease.InOutCirc).OnComplete(() =>
        {
            m_BackButton.interactable = true;
            m_CompositeButton.interactable = true;
            m_CollectButton.interactable = true;

            // CardPanelCtrl reads GetCardId in OnEnable when its random flag is off, so this is
            // set before the prefab is spawned.
            GlobalVariableInfor.GetCardId = CardPanelCtrl.E_ColorCard.GoldCard;
            Instantiate(Resources.Load<GameObject>("CardCanvas"));

            //数据收集（分红卡合成）
            CollectInfoEvent.SendEvent(EventType.ShareCardCompose, new string[]{ "分红卡合成", "0" });

            GameInfoEvent.SendGameEvent(GameEventType.ShareCardCompose, new string[] { "分红卡合成", "0" });
        });
    }


    IEnumerator ShowTipsContent(string content)
    {
        m_TipsText.text = content;
        m_TipsObj.SetActive(true);
        // WaitForSeconds uses scaled time, so the tip stays up for one second of game time.
        yield return new WaitForSeconds(1.0f);
        m_TipsObj.SetActive(false);
    }

    /// <summary>
    /// Deactivation stops this object's coroutines, so a tip from ShowTipsContent would otherwise
    /// never reach its hide step.
    /// </summary>
    private void OnDisable()
    {
        m_TipsObj.SetActive(false);
    }
}
