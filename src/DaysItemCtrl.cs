/*
 * One day tile in the sign-in grid, numbered by m_IdOfDays. On enable it labels itself as
 * claimable, claimed or not yet reached. Each frame it shows the selection frame and switches to
 * the claimed look once the day is recorded as claimed. A tap makes it the selected day and
 * decides whether DailySignInPanel may enable its claim button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DaysItemCtrl : MonoBehaviour
{
    /// <summary>
    /// 已领取遮罩
    /// </summary>
    [SerializeField]
    private GameObject m_CompletedMask;
    /// <summary>
    /// 选中的框
    /// </summary>
    [SerializeField]
    private GameObject m_SelectedImg;

    /// <summary>
    /// 副描述
    /// </summary>
    [SerializeField]
    private Text m_Description;

    /// <summary>
    /// 按钮
    /// </summary>
    private Button button;
    /// <summary>
    /// 当前天数
    /// </summary>
    private int currentDays;
    /// <summary>
    /// 描述
    /// </summary>
    private string[] daysContent = { "第一天", "第二天", "第三天", "第四天", "第五天", "第六天","第七天" };

    /// <summary>
    /// 当前Item的天数
    /// </summary>
    [SerializeField]
    private int m_IdOfDays;

    /// <summary>
    /// 是否可以领取
    /// </summary>
    private bool isCanRevive;

    /// <summary>
    /// 是否已领取
    /// </summary>
    private bool isAleadyRevive;
    private void Awake()
    {
        button = transform.GetComponent<Button>();
        button.onClick.AddListener(OnClickOfDays);

        // Captured only in Awake, so later changes to GlobalVariableInfor.Days are not reflected
        // while this object lives.
        currentDays = GlobalVariableInfor.Days;
        m_Description.text = daysContent[m_IdOfDays - 1];
        m_CompletedMask.SetActive(false);
        m_SelectedImg.SetActive(false);
    }

    private void OnEnable()
    {
        InitInfor();
    }

    private void Update()
    {
        UpdateStatus();
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    private void InitInfor()
    {
        isCanRevive = GlobalVariableInfor.IsGetAwardOfAllDays(m_IdOfDays);
        isAleadyRevive= GlobalVariableInfor.IsAlreadyReviveAwardOfDays(m_IdOfDays);
        // A day that is neither claimable, claimed nor in the future keeps whatever label it
        // already had.
        if (isCanRevive && !isAleadyRevive && currentDays >= m_IdOfDays)
        {
            m_Description.text = "可领取";
            m_CompletedMask.SetActive(false);
        }
        else if(isAleadyRevive)
        {
            m_Description.text = "已领取";
            m_CompletedMask.SetActive(true);
        }
        else if(currentDays<m_IdOfDays)
        {
            m_Description.text = daysContent[m_IdOfDays - 1];
            m_CompletedMask.SetActive(false);
        }
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    private void UpdateStatus()
    {
        if (GlobalVariableInfor.DefaultSelectDays == m_IdOfDays)
        {
            m_SelectedImg.SetActive(true);
        }
        else
        {
            m_SelectedImg.SetActive(false);
        }
        isAleadyRevive = GlobalVariableInfor.IsAlreadyReviveAwardOfDays(m_IdOfDays);
        // This only ever switches the tile to the claimed look; nothing here switches it back.
        if (isAleadyRevive)
        {
            m_Description.text = "已领取";
            m_CompletedMask.SetActive(true);
        }
    }

    /// <summary>
    /// 按钮点击
    /// </summary>
    private void OnClickOfDays()
    {
        GlobalVariableInfor.DefaultSelectDays = m_IdOfDays;
        //当所选日期晚于当前日期、已领取或不可领取时
        //不能点击领取按钮

        if (currentDays < GlobalVariableInfor.DefaultSelectDays 
            || GlobalVariableInfor.IsAlreadyReviveAwardOfDays(m_IdOfDays)
                ||!GlobalVariableInfor.IsGetAwardOfAllDays(m_IdOfDays))
        {
            GlobalVariableInfor.isEnableReviveButton = false;
        }
        else
        {
            GlobalVariableInfor.isEnableReviveButton = true;
        }
    }
}
