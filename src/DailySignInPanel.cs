/*
 * Daily sign-in panel whose claim button is re-evaluated every frame from shared
 * GlobalVariableInfor state. That state covers the day tile the player tapped (DefaultSelectDays
 * and isEnableReviveButton, set by DaysItemCtrl), the remaining claim count and the per-day award
 * check. Claiming spawns the RedPacketCanvas prefab, spends one claim, marks the selected day in
 * PlayerPrefs and disables the button until another day is tapped.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DailySignInPanel : MonoBehaviour
{
    /// <summary>
    /// 天数
    /// </summary>
    [SerializeField, Header("天数")]
    private int days;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    [SerializeField,Header("每日奖励关闭按钮")]
    private Button m_CloseButton;

    /// <summary>
    /// 领取按钮
    /// </summary>
    [SerializeField,Header("领取按钮")]
    private Button m_GetRewardButton;

    /// <summary>
    /// 每日签到按钮
    /// </summary>
    [SerializeField, Header("每日签到按钮")]
    private GameObject m_DailCheckObj;
    private void Awake()
    {
        m_CloseButton.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
        m_GetRewardButton.onClick.AddListener(GetRewardButtonOnClick);

        days = GlobalVariableInfor.Days;
    }

    private void OnEnable()
    {
        days = GlobalVariableInfor.Days;
    }
    //是否可领取
    bool isRevive;
    private void Update()
    {
        Debug.Log("可领取每日奖励次数 "+GlobalVariableInfor.CanReviveAwardCount);

        JudgeIsEnableRewardButton();
    }

    private void JudgeIsEnableRewardButton()
    {
        isRevive= GlobalVariableInfor.CanReviveAwardCount > 0;
        Debug.Log("isRevive="+isRevive);
        // Keeps the HasDailyCheck key in step with claimability every frame, setting it to 1 when
        // a claim is possible and deleting it otherwise.
        if (isRevive && GlobalVariableInfor.isEnableReviveButton
            && GlobalVariableInfor.IsGetAwardOfAllDays(GlobalVariableInfor.DefaultSelectDays))
        {
            //红点
            PlayerPrefs.SetInt(GlobalVariableInfor.HasDailyCheck, 1);
            m_GetRewardButton.interactable = true;
        }
        else
        {
            PlayerPrefs.DeleteKey(GlobalVariableInfor.HasDailyCheck);
            m_GetRewardButton.interactable = false;
        }
    }

    /// <summary>
    /// 领取按钮点击
    /// </summary>
    private void GetRewardButtonOnClick()
    {
        GlobalVariableInfor.isDailySignIn = true;
        Instantiate(Resources.Load<GameObject>("RedPacketCanvas"));

        GlobalVariableInfor.CanReviveAwardCount--;

        // Both keys are a prefix with the selected day number appended, so day 3 writes each
        // prefix followed by "3".
        PlayerPrefs.SetInt($"{GlobalVariableInfor.RevivesRewardOfDays}{GlobalVariableInfor.DefaultSelectDays}", 1);
        PlayerPrefs.SetInt($"{GlobalVariableInfor.AleadyRevivesAwardOfDays}{GlobalVariableInfor.DefaultSelectDays}", 1);

        // Forces another day tap before the next claim, even when claims remain.
        GlobalVariableInfor.isEnableReviveButton = false;

        //数据收集（签到参与）
        CollectInfoEvent.SendEvent(EventType.DailySign, new string[] {"签到参与",$"第{GlobalVariableInfor.DefaultSelectDays}天签到" });
        GameInfoEvent.SendGameEvent(GameEventType.DailySign, new string[] { "签到参与", $"第{GlobalVariableInfor.DefaultSelectDays}天签到" });
        // Once the cycle's last day is reached and no claims remain, both the panel and its entry
        // object are hidden.
        if (GlobalVariableInfor.Days>=GlobalVariableInfor.MaxDaysOfCycle&&
            GlobalVariableInfor.CanReviveAwardCount<=0)
        {
            this.gameObject.SetActive(false);
            m_DailCheckObj.SetActive(false);
        }
    }
}
