/*
 * Runs a prize wheel with LotteryTotalCount uses, tracked by the UseLotteryCount PlayerPrefs key.
 * The first two uses are free, and the rest need a successful reward video from AdManager. Spin
 * records the use, picks a weighted slot, swaps in OneHundredDebris when the chosen counter
 * already holds 55, and rotates the wheel with DOTween. The tween's completion adds a random
 * amount to that slot's debris counter, which LotteryItemCtrl rows display, then re-enables the
 * buttons and switches the free, video or used-up content.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LotteryPanel : MonoBehaviour
{
    /// <summary>
    /// Only its length, 6, is used: it sets the slice angle in Spin.
    /// </summary>
    private int[] types = new int[] { 0, 1, 2, 3, 4, 5 };
    /// <summary>
    /// Cumulative thresholds for a roll of 0 to 100: 0-9 gives slot 0, 10-19 slot 1, 20-29 slot 2,
    /// 30-79 slot 3, 80-89 slot 4 and 90-99 slot 5. A roll of 100 passes every threshold and leaves
    /// slot 0.
    /// </summary>
    private int[] chance = new int[] { 10, 20, 30, 80, 90, 100 };
    [Header("返回按钮")]
    [SerializeField] Button m_BackButton;
    [Header("转盘")]
    [SerializeField] GameObject m_LotteryObj;
    [Header("抽奖按钮")]
    [SerializeField] Button m_DrawButtonObj;
    [Header("免费/视频内容/次数用完")]
    [SerializeField] GameObject m_FreeContent;
    [SerializeField] GameObject m_VideoContent;
    [SerializeField] GameObject m_NullContent;
    [Header("转盘灯光效果父物体位置")]
    [SerializeField] Transform m_LightsParentTrans;
    [SerializeField] GameObject[] m_LightsAllObj;
    [Header("剩余次数")]
    [SerializeField] Text m_RemainingCountText;
    [Header("我的收货地址按钮")]
    [SerializeField] Button m_HarvestAddressButton;
    [Header("收货界面")]
    [SerializeField] GameObject m_AddressPanel;
    [Header("已保存")]
    [SerializeField] Button m_SureButton;
    [SerializeField] GameObject m_TipsObj;
    [SerializeField] Text m_TipsText;
    /// <summary>
    /// Remaining uses, always computed as LotteryTotalCount minus uselotteryCount, which mirrors
    /// the stored UseLotteryCount.
    /// </summary>
    int lotteryCount;
    int uselotteryCount;
    /// <summary>
    /// Set only on the video path, so the finish events are sent after that spin; the flag is then
    /// cleared.
    /// </summary>
    bool isVideo;
    Tweener spinTween;//转盘旋转
    int count;
    int addCount;
    int randomCount;
    private void Awake()
    {
        m_BackButton.onClick.AddListener(() => { gameObject.SetActive(false); });
        //点击免费/转盘按钮
        m_DrawButtonObj.GetComponent<Button>().onClick.AddListener(() => {
            
            // A use is free while more than 8 of 10 remain, i.e. at 10 and 9. From 8 down to 1 a
            // video is needed, and at 0 the click does nothing.
            if (lotteryCount > GlobalVariableInfor.LotteryTotalCount - 2)
            {
                Spin();
                CollectInfoEvent.SendEvent(EventType.WheelUse_Free,new string[2] { "转盘参与-免费","0"});
                GameInfoEvent.SendGameEvent(GameEventType.WheelUse_Free, new string[2] { "转盘参与-免费", "0" });
            }
            // 视频抽奖：看完广告转一次
            else if (lotteryCount > 0)
            {
                CollectInfoEvent.SendEvent(EventType.WheelUse_AD_Click, new string[2] { "转盘参与-视频", "0" });
                GameInfoEvent.SendGameEvent(GameEventType.WheelUse_AD_Click, new string[2] { "转盘参与-视频", "0" });
                // The click event is sent before the ad. Spin runs only when the callback reports
                // success, so a false result uses nothing.
                MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RedGift, ADSpot.RewardVideoAD_RedGiftWheel, (result) =>
                {
                    if (result)
                    {
                        isVideo = true;
                        Spin();
                    }
                }, false);
            }
        });
        //我的收货地址
        m_HarvestAddressButton.GetComponent<Button>().onClick.AddListener(()=> {
            m_AddressPanel.SetActive(true);
        });
        //保存地址
        m_SureButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            m_AddressPanel.SetActive(false);
            StartCoroutine(ShowTips("已保存"));
        });
        // Sized here and filled in InitFor; Awake runs before the first OnEnable, so the array
        // exists when InitFor first runs.
        m_LightsAllObj = new GameObject[m_LightsParentTrans.childCount];
    }
    private void OnEnable()
    {
        InitFor();
    }
    private void Update()
    {
        UpdateInfor();
    }
    void InitFor()
    {
        for (int i = 0; i < m_LightsParentTrans.childCount; i++)
        {
            // Each light is the first child of a child of m_LightsParentTrans, so every such child
            // needs at least one child of its own.
            m_LightsAllObj[i] = m_LightsParentTrans.GetChild(i).GetChild(0).gameObject;
            m_LightsAllObj[i].SetActive(false);
        }
        m_TipsObj.SetActive(false);
        m_LotteryObj.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
        m_BackButton.interactable=true;
        // Re-read from PlayerPrefs on each enable, so uses consumed earlier persist across
        // reopening and restarts.
        uselotteryCount = GlobalVariableInfor.GetUseLotteryCount();
        lotteryCount = GlobalVariableInfor.LotteryTotalCount - uselotteryCount;
        if (lotteryCount > GlobalVariableInfor.LotteryTotalCount - 2)
        {
            DisplayContent(true, false, false);
        }
        else 
        {
            if (lotteryCount > 0)
            {
                DisplayContent(false, true, false);
            }
            else
            {
                DisplayContent(false, false, true);
            }
            
        }
    }
    void UpdateInfor()
    {
        // Runs every frame, so after Spin increments uselotteryCount, the remaining count and the
        // label update on the next frame.
        lotteryCount = GlobalVariableInfor.LotteryTotalCount - uselotteryCount;
        m_RemainingCountText.text = string.Format("(剩余{0}次)", lotteryCount);
    }
    /// <summary>
    /// Returns the slot unchanged unless its counter already holds 55 or more; in that case it
    /// returns OneHundredDebris. For example, a slot whose counter is 60 lands on OneHundredDebris
    /// instead.
    /// </summary>
    int JudgeIsEnoughDebrisNum(int targetIndex)
    {
        switch (targetIndex)
        {
            case (int)E_LotteryCardId.TwoHundredDebris:
                DebrisNumbercount = GlobalVariableInfor.GetTwoHundredDebrisNumber();
                if (DebrisNumbercount >= 55)
                {
                    targetIndex = (int)E_LotteryCardId.OneHundredDebris;
                }
                return targetIndex;
            case (int)E_LotteryCardId.AirPodsDebris:
                DebrisNumbercount = GlobalVariableInfor.GetAirPodsDebrisNumber();
                if (DebrisNumbercount >= 55)
                {
                    targetIndex = (int)E_LotteryCardId.OneHundredDebris;
                }
                return targetIndex;
            case (int)E_LotteryCardId.HonourDebris:
                DebrisNumbercount = GlobalVariableInfor.GetHonourDebrisNumber();
                if (DebrisNumbercount >= 55)
                {
                    targetIndex = (int)E_LotteryCardId.OneHundredDebris;
                }
                return targetIndex;
            // OneHundredDebris has no 55 check, so it serves as the fallback.
            case (int)E_LotteryCardId.OneHundredDebris:
                return targetIndex;
            case (int)E_LotteryCardId.iPhone11ProDebris:
                DebrisNumbercount = GlobalVariableInfor.GetiPhoneDebrisNumber();
                if (DebrisNumbercount >= 55)
                {
                    targetIndex = (int)E_LotteryCardId.OneHundredDebris;
                }
                return targetIndex;
            case (int)E_LotteryCardId.JingDongCardDebris:
                DebrisNumbercount = GlobalVariableInfor.GetJingDongCardDebrisNumber();
                if (DebrisNumbercount >= 55)
                {
                    targetIndex = (int)E_LotteryCardId.OneHundredDebris;
                }
                return targetIndex;
            default:
                return targetIndex;
        }
    }
    int DebrisNumbercount;

    void Spin()
    {
        // The use is stored when the tween starts, not when it ends.
        uselotteryCount++;
        PlayerPrefs.SetInt(GlobalVariableInfor.UseLotteryCount, uselotteryCount);
        // Locking all three buttons prevents a second spin, closing the panel or opening the
        // address panel during the 4-second tween.
        m_BackButton.interactable = false;
        m_DrawButtonObj.interactable = false;
        m_HarvestAddressButton.interactable = false;
        StartCoroutine(OnPlayLightsAnimator(true));
        int rNum = Random.Range(0, 101);
        int targetIndex = 0;
        for (int i = 0; i < chance.Length; i++)
        {
            if (rNum < chance[i])
            {
                targetIndex = i;
                break;
            }
        }
        // The redirected slot drives both the angle and the reward, so the wheel's stop and the
        // payout agree.
        targetIndex = JudgeIsEnoughDebrisNum(targetIndex);
        float angle = 360f / types.Length;
        // Slices are 360/6 = 60 degrees. Slot 3 gives target -(180 + 120) = -300 and endValue =
        // -3600 - 300 = -3900: ten full turns plus the offset, with every slot shifted by two
        // slices.
        float target = -1 * (angle * targetIndex + angle * 2);
        float endValue = -360 * 10 + target;
        
        // FastBeyond360 rotates through the full -3900 degrees instead of the shortest path, over
        // 4 seconds with InOutCirc easing.
        spinTween = m_LotteryObj.transform.DORotate(Vector3.forward * endValue, 4, RotateMode.FastBeyond360).SetEase(Ease.InOutCirc).SetId("UseLottery");
        spinTween.OnComplete(() => {

            StartCoroutine(OnPlayLightsAnimator(false));
            OnSpinComplete(targetIndex);
            m_BackButton.interactable = true;
            m_DrawButtonObj.interactable = true;
            m_HarvestAddressButton.interactable = true;
            // lotteryCount already reflects this spin's use, because Update ran many times during
            // the tween.
            if (lotteryCount > GlobalVariableInfor.LotteryTotalCount - 2)
            {
                DisplayContent(true, false, false);
            }
            else
            {
                if (lotteryCount > 0)
                {
                    DisplayContent(false, true, false);
                }
                else
                {
                    DisplayContent(false, false, true);
                }
                
            }
            // Clearing isVideo keeps a later free spin from sending the video finish events.
            if(isVideo)
            {
                CollectInfoEvent.SendEvent(EventType.WheelUse_AD_Finish, new string[2] { "转盘完成-视频", "0" });
                GameInfoEvent.SendGameEvent(GameEventType.WheelUse_AD_Finish, new string[2] { "转盘完成-视频", "0" });
                isVideo = false;
            }
        });
    }
    /// <summary>
    /// Each case reads the slot's stored counter, adds addCount, writes it back and shows the
    /// amount in a tip. The case labels are E_LotteryCardId values matched against the wheel slot.
    /// </summary>
    void OnSpinComplete(int index)
    {
        Debug.Log("index "+index);
        switch (index)
        {
            case (int)E_LotteryCardId.TwoHundredDebris:
                randomCount = Random.Range(1, 11);
                // randomCount is 1 to 10: 1-6 adds 1 (60%), 7-9 adds 2 (30%) and 10 adds 3 (10%).
                // For example, a roll of 8 takes a counter at 4 to 6.
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2 : 3;
                StartCoroutine(ShowTips("获得200元话费卡碎片*" + addCount));
                count = GlobalVariableInfor.GetTwoHundredDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.TwoHundredDebris, count);
                break;
            case (int)E_LotteryCardId.AirPodsDebris:
                randomCount = Random.Range(1, 11);
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2 : 3;
                StartCoroutine(ShowTips("获得air Pod2 碎片*" + addCount));
                count = GlobalVariableInfor.GetAirPodsDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.AirPodsDebris, count);
                break;
            case (int)E_LotteryCardId.HonourDebris:
                randomCount = Random.Range(1, 11);
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2 : 3;
                StartCoroutine(ShowTips("获得荣耀30Pro 手机碎片*" + addCount));
                count = GlobalVariableInfor.GetHonourDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.HonourDebris, count);
                break;
            case (int)E_LotteryCardId.OneHundredDebris:
                // Here 1-5 adds 1 and 6-10 adds 2, an even split.
                addCount = Random.Range(1, 11) <= 5 ? 1 : 2;
                StartCoroutine(ShowTips("获得0.3元红包碎片*" + addCount));
                count = GlobalVariableInfor.GetOneHundredDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.OneHundredDebris, count);
                break;
            case (int)E_LotteryCardId.iPhone11ProDebris:
                randomCount = Random.Range(1, 11);
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2 : 3;
                StartCoroutine(ShowTips("获得iPhone11Pro 手机碎片*" + addCount));
                count = GlobalVariableInfor.GetiPhoneDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.iPhoneDebris, count);
                break;
            case (int)E_LotteryCardId.JingDongCardDebris:
                randomCount = Random.Range(1,11) ;
                addCount = randomCount <= 6 ? 1 : randomCount <= 9 ? 2: 3;
                StartCoroutine(ShowTips("获得100元京东卡碎片*" + addCount));
                count = GlobalVariableInfor.GetJingDongCardDebrisNumber();
                count += addCount;
                PlayerPrefs.SetInt(GlobalVariableInfor.JingDongCardDebris, count);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Turns the lights on one at a time, 0.3 seconds apart, and off one per frame; Spin starts the
    /// on pass and the tween completion starts the off pass as a separate coroutine.
    /// </summary>
    IEnumerator OnPlayLightsAnimator(bool turnOn)
    {
        if (turnOn)
        {
            for (int i = 0; i < m_LightsParentTrans.childCount; i++)
            {
                m_LightsAllObj[i].SetActive(true);
                yield return new WaitForSeconds(0.3f);
            }
        }
        else 
        {
            for (int i = 0; i < m_LightsParentTrans.childCount; i++)
            {
                m_LightsAllObj[i].SetActive(false);
                yield return null;
            }
        }
        
    }
    /// <summary>
    /// Kills any running rotation on the wheel and hides a tip left showing when the panel closes.
    /// </summary>
    void OnDisable()
    {
        m_LotteryObj.transform.DOKill();
        m_TipsObj.SetActive(false);
    }

    void InitCardCanvas(int id)
    {
        GlobalVariableInfor.GetCardId = (CardPanelCtrl.E_ColorCard)id;
        Instantiate(Resources.Load<GameObject>("CardCanvas"));
    }
    /// <summary>
    /// Every call here passes exactly one true, so exactly one of the three contents is visible.
    /// </summary>
    void DisplayContent(bool showFree,bool showVideo,bool showUsedUp)
    {
        m_FreeContent.SetActive(showFree);
        m_VideoContent.SetActive(showVideo);
        m_NullContent.SetActive(showUsedUp);
    }
    /// <summary>
    /// Shows the caller's message for one second, e.g. the reward text from OnSpinComplete.
    /// </summary>
    IEnumerator ShowTips(string content)
    {
        m_TipsText.text = content;
        m_TipsObj.SetActive(true);
        yield return new WaitForSeconds(1);
        m_TipsObj.SetActive(false);
    }
}
