/*
 * Holds the task panel's close button, which deactivates the panel, and exposes the rain and
 * lottery panels that task rows open.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedPacketTaskPanel : MonoBehaviour
{
    #region 关闭按钮
    [Header("关闭按钮")]
    [SerializeField] private Button m_CloseButton;
    #endregion

    public GameObject m_RedPacketRainPanel;

    public GameObject m_LotteryPanel;
    private void Awake()
    {
        //绑定事件
        m_CloseButton.onClick.AddListener(() =>
        {
            //返回主页面
            gameObject.SetActive(false);
        });
    }

    private void OnEnable()
    {
    }
}
