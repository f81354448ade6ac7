/*
 * Shows one debris counter as a name, a fill bar and "count/target" text. It polls PlayerPrefs
 * through GlobalVariableInfor every frame and takes the name and target from RedPacketSystemData
 * under the key built in Awake. Only id 1 acts on its value: when its clamped count reaches 15, it
 * sets GetRedPacketByLottery, spawns RedPacketCanvas once and deletes the counter.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LotteryItemCtrl : MonoBehaviour
{
    /// <summary>
    /// Selects the counter, 1 to 6; any other id leaves the row unchanged each frame.
    /// </summary>
    [Header("碎片id")]
    [SerializeField] int m_LotteryId;
    string lotteryKey;
    [Header("Item项名字内容")]
    [SerializeField] Text m_NameText;
    [SerializeField] string m_NameContent;
    [Header("进度条")]
    [SerializeField] Image m_SliderImg;
    [Header("进度信息")]
    [SerializeField] TextMeshProUGUI m_ProcessValueText;
    int count;
    int target;
    
    /// <summary>
    /// Blocks a second spawn for this instance; once cleared it stays false, so this row will not
    /// spawn again even if the counter refills.
    /// </summary>
    bool isShow = true;
    private void Awake()
    {
        // Id 3 gives "Lottery_3", which is used for both the name lookup and the target lookup.
        lotteryKey = "Lottery_" + m_LotteryId;
        m_NameContent = RedPacketSystemData.Instance.GetContentText(lotteryKey);
        m_NameText.text=m_NameContent;
    }
    /// <summary>
    /// Because the row polls, writes made by LotteryPanel appear on the next frame.
    /// </summary>
    private void Update()
    {
        UpdateInfor();
    }
    void UpdateInfor()
    {
        switch (m_LotteryId)
        {
            case 1://100元红包碎片
                count = GlobalVariableInfor.GetOneHundredDebrisNumber();
                target = RedPacketSystemData.Instance.GetTargetText(lotteryKey);
                // Clamp so the bar never exceeds full: 18 stored against a target of 15 shows
                // 15/15.
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / (float)target;
                m_ProcessValueText.SetText(count + "/" + target);
                // The test runs after clamping, so with a target below 15 the count cannot reach
                // 15 and this never fires.
                if (count >= 15&&isShow)
                {
                    isShow = false;
                    GlobalVariableInfor.GetRedPacketByLottery = true;
                    Instantiate(Resources.Load<GameObject>("RedPacketCanvas"));
                    // Deleting the key makes the getter return 0 on the next frame.
                    PlayerPrefs.DeleteKey(GlobalVariableInfor.OneHundredDebris);
                }
                break;
            // Cases 2 to 6 only display progress; none of them triggers anything.
            case 2://商城支付iPhone11Pro碎片
                count = GlobalVariableInfor.GetiPhoneDebrisNumber();
                target = RedPacketSystemData.Instance.GetTargetText(lotteryKey);
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / (float)target;
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            case 3://荣耀大比拼荣耀30手机碎片
                count = GlobalVariableInfor.GetHonourDebrisNumber();
                target = RedPacketSystemData.Instance.GetTargetText(lotteryKey);
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / (float)target;
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            case 4://苹果耳机AirPods2碎片
                count = GlobalVariableInfor.GetAirPodsDebrisNumber();
                target = RedPacketSystemData.Instance.GetTargetText(lotteryKey);
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / (float)target;
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            case 5://话费冲冲冲碎片
                count = GlobalVariableInfor.GetTwoHundredDebrisNumber();
                target = RedPacketSystemData.Instance.GetTargetText(lotteryKey);
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / (float)target;
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            case 6://京东卡碎片
                count = GlobalVariableInfor.GetJingDongCardDebrisNumber();
                target = RedPacketSystemData.Instance.GetTargetText(lotteryKey);
                count = count > target ? target : count;
                m_SliderImg.fillAmount = (float)count / (float)target;
                m_ProcessValueText.SetText(count + "/" + target);
                break;
            default:
                break;
        }
    }

}
