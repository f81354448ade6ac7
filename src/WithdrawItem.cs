/*
 * Shows one withdrawal amount taken from WithdrawPanel.m_Amouts at its id, highlights itself while
 * the shared SelectWithdrawId matches, and on click writes its id and amount to
 * GlobalVariableInfor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现项脚本
/// </summary>
public class WithdrawItem : MonoBehaviour
{
    #region 父脚本物体
    [SerializeField]private WithdrawPanel m_WithdrawPanel;
    #endregion

    #region 当前项id
    [Header("当前项id")]
    [SerializeField] private int id;
    #endregion

    #region 选中图标
    [Header("选中框")]
    [SerializeField]private GameObject m_SelectObj;
    #endregion

    #region 提现目标金额Text
    [Header("提现金额")]
    [SerializeField] private Text m_CashText;
    #endregion

    #region 获取按钮组件
    private Button button;
    #endregion
    #region 提现目标金额
    private float m_TargetCash;
    #endregion


    private void Awake()
    {
      //初始化组件
      button = GetComponent<Button>();
      //为组件绑定事件
      button.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Reads the amount on every enable, so the id must index inside m_Amouts; the label
    /// concatenates the float, e.g. 10 gives "10元" and 0.5 gives "0.5元".
    /// </summary>
    private void OnEnable()
    {
       //获取目标提现金额
       m_TargetCash = m_WithdrawPanel.m_Amouts[id];
       //设置提现金额文本(处理为string)(设置面值)
       m_CashText.text = m_TargetCash + "元";
    }
    /// <summary>
    /// Polled each frame, so clicking one item moves the highlight off all the others without any
    /// direct references between items.
    /// </summary>
    private void Update()
    {
        //选择哪个当前选项框就显示（全局静态脚本中SelectWithdrawId改变，当改变时该项激活）
        if (GlobalVariableInfor.SelectWithdrawId == id)
        {
            m_SelectObj.SetActive(true);
        }
        else
        {
            m_SelectObj.SetActive(false);
        }
    }
    /// <summary>
    /// 点击当前项时，传递数据
    /// </summary>
    private void OnClick()
    {
        //传递当前选择项id
        GlobalVariableInfor.SelectWithdrawId = id;
        //传递当前提现目标
        GlobalVariableInfor.WithdrawTargetMoney = m_TargetCash;
    }
}
