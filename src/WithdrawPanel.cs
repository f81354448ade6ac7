/*
 * Runs the withdrawal page: Awake copies GlobalVariableInfor.G_TargetMoney into m_Amouts for the
 * WithdrawItem rows and wires the back and withdraw buttons. Each enable selects the first amount
 * and sends a page-open event, and Update refreshes the displayed balance every frame. The
 * withdraw button compares the selected amount with that balance and, when the balance is short,
 * shows a tip for one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 提现界面脚本
/// </summary>
public class WithdrawPanel : MonoBehaviour
{
    #region 余额
    [Header("当前账户余额")]
    [SerializeField]private Text m_BalanceText;
    #endregion

    #region 返回按钮

    [Header("提现界面按钮")]
    [SerializeField] private Button m_BackButton;
    #endregion

    #region 广告按钮
    [SerializeField]private Button m_WithdrawButton;
    #endregion

    #region 可提现金额设置
    [Header("提现额度设置-4个档次顺序读取")]
    /// <summary>
    /// 金额面额-在WithdrawItem中读取
    /// </summary>
    public float[] m_Amouts;
    #endregion

    #region 余额不足提示
    [Header("余额不足提示")]
    [SerializeField] private GameObject m_TipsObj;
    [SerializeField] private Text m_TipsText;
    #endregion


    #region 真实剩余红包钱数
    private float m_HavsMoney;
    #endregion


    private void Awake()
    {
        // m_Amouts must be at least as long as G_TargetMoney or an IndexOutOfRangeException
        // follows; any extra slots keep their inspector values.
        for (int i = 0; i < GlobalVariableInfor.G_TargetMoney.Length; i++)
        {
            m_Amouts[i] = GlobalVariableInfor.G_TargetMoney[i];
        }
        //绑定返回按钮事件
        m_BackButton.onClick.AddListener(() =>
        {
            //返回菜单页
            FindObjectOfType<MainSceneManager>().HideObj();
            //关闭页面
            gameObject.SetActive(false);
        });

        //绑定提现广告按钮
        m_WithdrawButton.onClick.AddListener(WithdrawOnClick);
    }

    private void OnEnable()
    {
        //隐藏提示
        m_TipsObj.SetActive(false);
        //设置默认提现金额
        GlobalVariableInfor.SelectWithdrawId = 0;
        // Requires m_Amouts to have at least one element.
        GlobalVariableInfor.WithdrawTargetMoney = m_Amouts[0];
        //事件发送
        CollectInfoEvent.SendEvent(EventType.UI_Withdraw,"提现页面打开","0");
        GameInfoEvent.SendGameEvent(GameEventType.UI_Withdraw,"提现页面打开","0");
    }

    /// <summary>
    /// "f2" rounds to two decimals, e.g. 3.456 shows as "3.46 元"; WithdrawOnClick compares against
    /// this last-read value.
    /// </summary>
    private void Update()
    {
        //获取真实余额(累积余额+剩余余额)
        m_HavsMoney = GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney);
        //设置余额Text
        m_BalanceText.text =  m_HavsMoney.ToString("f2")+" 元";
    }
    /// <summary>
    /// 提现方法
    /// </summary>
    private void WithdrawOnClick()
    {  
        //提现金额大于红包总数
        if (GlobalVariableInfor.WithdrawTargetMoney > m_HavsMoney)
        {
            Debug.Log("余额不足");
            StartCoroutine(ShowTips("余额不足"));
            return;
        }
    }
    private IEnumerator ShowTips(string content)
    {
        m_TipsText.text = content;
        m_TipsObj.SetActive(true);
        yield return new WaitForSeconds(1);
        m_TipsObj.SetActive(false);
    }

    /// <summary>
    /// Disabling the object stops its running coroutines, so the tip is hidden here rather than by
    /// ShowTips.
    /// </summary>
    private void OnDisable()
    {
        m_TipsObj.SetActive(false);
    }

}
