using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The red packet of RedPacketCanvas: opening it pays an amount into PlayerPrefs P_HaveMoney, the
/// balance shown on the main screen and the withdraw page. The caller's flag tells where it comes
/// from (isWin a round, isDailySignIn the sign-in, isTaskRevive a task, GetRedPacketByLottery the
/// wheel); the new player's first packet has none. Child 0 is the full-screen background.
/// </summary>
public class RedPacketCtrl : MonoBehaviour
{
    [Header("未拆开的红包")]
    [SerializeField] private GameObject m_CloseObj;
    [SerializeField] private Button m_OpenButton;
    [Header("拆开后的红包")]
    [SerializeField] private GameObject m_OpenObj;
    [SerializeField] private Text m_MoneyText;
    [SerializeField] private Button m_GetButton;

    private void Awake()
    {
        m_OpenButton.onClick.AddListener(OpenOnClick);
        m_GetButton.onClick.AddListener(GetOnClick);
        m_CloseObj.SetActive(true);
        m_OpenObj.SetActive(false);
    }

    /// <summary>
    /// 拆红包：金额计入余额
    /// </summary>
    private void OpenOnClick()
    {
        if (!GlobalVariableInfor.JudgeIsGetRewardOfNew())
        {
            SendEvent("新人红包", EventType.StarterPacket, GameEventType.StarterPacket);
        }
        else if (GlobalVariableInfor.isWin)
        {
            SendEvent("关卡红包参与", EventType.LevelPacket_Click, GameEventType.LevelPacket_Click);
        }
        else if (GlobalVariableInfor.GetRedPacketByLottery)
        {
            SendEvent("转盘红包", EventType.WheelPacketGet, GameEventType.WheelPacketGet);
        }
        float money = GetMoney();
        PlayerPrefs.SetFloat(GlobalVariableInfor.P_HaveMoney, GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney) + money);
        m_MoneyText.text = money.ToString("f2") + "元";
        m_CloseObj.SetActive(false);
        m_OpenObj.SetActive(true);
    }

    /// <summary>
    /// 收下：清除来源标记并关闭
    /// </summary>
    private void GetOnClick()
    {
        if (GlobalVariableInfor.isWin)
        {
            SendEvent("关卡红包完成", EventType.LevelPacket_Finish, GameEventType.LevelPacket_Finish);
        }
        GlobalVariableInfor.isWin = false;
        GlobalVariableInfor.isDailySignIn = false;
        GlobalVariableInfor.isTaskRevive = false;
        GlobalVariableInfor.GetRedPacketByLottery = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// The new player's first packet is Init_PerCent of the withdraw target. Later ones take a share
    /// of the room left under today's upper limit (GP_UpperLimit of the target, by day of the
    /// cycle): LP_Percent for sign-in, task and wheel packets, SP_Percent for a round's packet, and
    /// never less than the guaranteed G_Guaranteed. Rounded to the fen shown.
    /// </summary>
    private float GetMoney()
    {
        float target = GlobalVariableInfor.G_TargetMoney[GlobalVariableInfor.GetIndexOfRedPacket(GlobalVariableInfor.G_TartgetMoneyIndex)];
        float money;
        if (!GlobalVariableInfor.JudgeIsGetRewardOfNew())
        {
            PlayerPrefs.SetInt(GlobalVariableInfor.GetRewardOfNew, 1);
            money = target * GlobalVariableInfor.Init_PerCent;
        }
        else
        {
            int day = Mathf.Clamp(GlobalVariableInfor.GetCumulativeDays(), 1, GlobalVariableInfor.MaxDaysOfCycle);
            float room = target * GlobalVariableInfor.GP_UpperLimit[day - 1] - GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);
            bool isLarge = GlobalVariableInfor.isDailySignIn || GlobalVariableInfor.isTaskRevive || GlobalVariableInfor.GetRedPacketByLottery;
            money = Mathf.Max(room * (isLarge ? GlobalVariableInfor.LP_Percent : GlobalVariableInfor.SP_Percent), GlobalVariableInfor.G_Guaranteed);
        }
        return Mathf.Round(money * 100) / 100f;
    }

    private void SendEvent(string name, EventType eventType, GameEventType gameEventType)
    {
        CollectInfoEvent.SendEvent(eventType, name, "0");
        GameInfoEvent.SendGameEvent(gameEventType, name, "0");
    }
}
