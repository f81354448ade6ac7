/*
 * Drives one mission row through three displays: in progress with a refresh button, target reached
 * with a claim button, and claimed with a countdown. SetData reads the saved mission record and
 * picks the display. GetRewardClick pays the coins and stamps the claim time. Update then polls
 * the clock until four hours after that stamp, when it has MissionMgr replace the mission.
 * RefreshAdClick plays a reward video; on success it either claims an unclaimed mission at once or
 * replaces a claimed one early.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MissionItem : MonoBehaviour
{
    public enum State
    {
        UnFinish,
        Finish,
        HaveGetReward,
    }

    public State state = State.UnFinish;

    public GameObject missionInfo;
    public GameObject refreshBtn;
    public GameObject getRewardBtn;
    public GameObject doneBtn;

    public TextMeshProUGUI textCoin;
    public TextMeshProUGUI textInfo;
    public TextMeshProUGUI textProgress;
    public TextMeshProUGUI waitTimeTxt;
    public Image imgProgress;

    /// <summary>
    /// 任务id
    /// </summary>
    private int missionId;

    private bool isUpdateDownTime = false;
    /// <summary>
    /// Timestamp, in the same seconds as Util.DateTime2TimeStamp, after which the claimed mission
    /// is replaced.
    /// </summary>
    private int targetTs;

    /// <summary>
    /// 等待的4小时
    /// </summary>
    private const int RefreshWaitSecond = 60 * 60 * 4;

    /// <summary>
    /// Frame counter used so the countdown is checked only on every 15th frame.
    /// </summary>
    private int downTimeCal;

    /**************************** Function ***********************************/
    public void Tween(float delay)
    {
        // Starts at 70% and overshoots to 1.02 × 1.16 before settling at 1, a pop that lasts 0.37
        // s after the given delay.
        transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.gameObject.transform.DOScale(new Vector3(1.02f, 1.16f, 1f), 0.2f).SetEase(Ease.OutSine));
        sequence.Append(transform.DOScale(new Vector3(0.99f, 0.96f, 1f), 0.14f).SetEase(Ease.OutSine));
        sequence.Append(transform.DOScale(new Vector3(1f, 1f, 1f), 0.03f).SetEase(Ease.InSine));
        sequence.SetDelay(delay);
    }

    public void SetData(int id)
    {
        missionId = id;

        MissionItemInfoParam param = PlayerData.Instance.GetMissionItemInfo(id);
        if (param.isGetReward)//完成
        {
            missionInfo.SetActive(false);
            doneBtn.SetActive(true);
            refreshBtn.SetActive(true);
            // The countdown target comes from the saved claim time, not from the time of this
            // call.
            StartDownTime();
        }
        else    //未完成
        {
            missionInfo.SetActive(true);
            doneBtn.SetActive(false);
            isUpdateDownTime = false;

            if (param.isFinish)//已经达到任务
            {
                getRewardBtn.SetActive(true);
                refreshBtn.SetActive(false);
            }
            else//未达到
            {
                getRewardBtn.SetActive(false);
                refreshBtn.SetActive(true);
            }

            textCoin.text = MissionData.Instance.GetRewardCoin(missionId).ToString();
            int targetCount = MissionData.Instance.GetTargetCount(missionId);

            string descKey = "Mission_Desc_" + id;
            string desc = LanguageData.Instance.GetText(descKey);
            textInfo.text = string.Format(desc, targetCount);

            // Progress is clamped to the target, so 7 done against a target of 5 shows (5/5) and a
            // full bar.
            int count = Mathf.Clamp(param.count, 0, targetCount);//当前统计进度
            textProgress.text = string.Format("({0}/{1})", count, targetCount);

            float progress = count * 1f / targetCount;//进度条
            imgProgress.fillAmount = progress;
        }
    }

    private void StartDownTime()
    {
        isUpdateDownTime = true;
        MissionItemInfoParam param = PlayerData.Instance.GetMissionItemInfo(missionId);
        targetTs = param.getRewardTS + RefreshWaitSecond;
    }

    private void StopDownTime()
    {
        isUpdateDownTime = false;
        MissionMgr.Instance.RefreshItem(missionId);
        MissionPanel.Instance.Refresh();
    }

    private void Update()
    {


        if (isUpdateDownTime)
        {
            downTimeCal++;
            // The clock is read every 15 frames, about four times a second at 60 fps.
            if (downTimeCal % 15 == 0)
            {
                int currentTimeStamp = Util.DateTime2TimeStamp(System.DateTime.Now);
                int remainSeconds = targetTs - currentTimeStamp;
                if (remainSeconds > 0)
                {
                    string remainTimeStr = Util.SecondsToTimeStr(remainSeconds);
                    waitTimeTxt.text = remainTimeStr;
                }
                else
                {
                    // When the wait runs out, MissionMgr replaces this mission and the panel is
                    // redrawn.
                    StopDownTime();
                }
            }
        }
        // Runs every frame, whatever the countdown state. In the claimed display the label gets
        // fixed text with LocalizeTxt switched off; the other displays switch LocalizeTxt back on.
        if (doneBtn.activeSelf)
        {
            refreshBtn.transform.GetChild(0).GetComponent<LocalizeTxt>().enabled = false;
            refreshBtn.transform.GetChild(0).GetComponent<TextMeshProUGUI>().SetText("任务刷新");
        }
        else
        {
            refreshBtn.transform.GetChild(0).GetComponent<LocalizeTxt>().enabled = true;
            refreshBtn.transform.GetChild(0).GetComponent<TextMeshProUGUI>().SetText("立即完成");
        }
    }

    /// <summary>
    /// 刷新点击(替换マ看广告替换)
    /// </summary>
    public void RefreshAdClick()
    {
        MissionItemInfoParam info = PlayerData.Instance.GetMissionItemInfo(missionId);
        ADSpot spot = ADSpot.RefreshMission;  //广告位
        // A claimed mission uses the skip ad spot and any other uses the plain refresh spot; the
        // starting value is overwritten either way.
        if (info.isGetReward)
        {
            spot = ADSpot.RefreshMissionSkip;
        }
        else
        {
            spot = ADSpot.RefreshMission;
        }
        CollectInfoEvent.SendEvent(EventType.AD_ReplaceMission, "Name", MissionData.Instance.GetName(missionId), "type", spot.ToString());
        AdManager.Instance.ShowAD(ADType.RewardVideoAD, spot, (bool isSucess) =>
        {
            if (!isSucess)
            {
                return;
            }

            // info was read before the ad, so this follows the state at click time. An unclaimed
            // mission is claimed on the spot, even if its target hasn't been reached.
            if (!info.isGetReward)
            {
                GetRewardClick();
            }
            else
            {
                MissionMgr.Instance.RefreshItem(missionId);

                MissionPanel.Instance.Refresh();
            }
        }, false);

        // Opens as soon as the ad is requested, not after it ends, when payments are enabled and
        // no-ads hasn't been bought.
        if (BuildSetting.Instance.payEnable && !PlayerData.Instance.playerData.playerInfo.getNoAd)
        {
            UIMgr.ShowPanel(PanelType.NoAdPanel, null);
        }
    }

    /// <summary>
    /// 领取金币按钮点击
    /// </summary>
    public void GetRewardClick()
    {
        MissionItemInfoParam param = PlayerData.Instance.GetMissionItemInfo(missionId);
        if (param.isGetReward)
        {
            return;
        }

        int coin = MissionData.Instance.GetRewardCoin(missionId);
        PlayerData.Instance.Coin += coin;
        param.isGetReward = true;
        // This stamp starts the four-hour wait that StartDownTime counts down from.
        param.getRewardTS = Util.DateTime2TimeStamp(System.DateTime.Now);

        MissionPanel.Instance.Refresh();
        AddCoinEffect.Instance.PlayCoinAdd(coin);
        CollectInfoEvent.SendEvent(EventType.Complete_Mission, new string[] { "Name", MissionData.Instance.GetName(missionId) });
        if (BuildSetting.Instance.adChannel == AdChannelsType.VIVO)
        {
            int count = PlayerPrefs.GetInt("MissionGetCount", 0);
            count++;
            // On the VIVO channel every third claim sends an ad event. The count is kept in
            // PlayerPrefs, so it carries across sessions.
            if (count >= 3)
            {
                ADInterface.Instance.SendADEvent(ADType.CPAD, ADSpot.MissionGetCount);
                count = 0;
            }
            PlayerPrefs.SetInt("MissionGetCount", count);
        }

        AdManager.Instance.ShowAD(ADType.SceneVideoAD, ADSpot.GetMissionReward, null, false);
    }
}
