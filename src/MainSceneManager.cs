/*
 * Runs the main scene's reward buttons: it shows or hides them, keeps their texts and red points
 * current, and opens their panels. Awake checks BuildSetting.Instance.showRedGift. If it is off,
 * every button in m_AllGameObject is hidden and nothing else is wired. If it is on, login days are
 * recorded and the rain and withdraw listeners are attached. Each Update then reads
 * GlobalVariableInfor and PlayerPrefs and refreshes the texts, the red points and the button
 * animations. The red packet rain uses a cooldown measured from a stored time. Its squash effect
 * and bubble effect are coroutines, kept to one run at a time by the flags OpenRedPackerRainFX,
 * isStart and isInitEffect.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MainSceneManager : MonoBehaviour
{
    [Header("网赚版相关功能按钮")]
    [SerializeField] private GameObject[] m_AllGameObject;                // 所有按钮
    [Header("Canvas")]
    [SerializeField] private Transform m_Canvas;                          // Canvas
    [Header("每日人均分红")]
    [SerializeField] private Button m_BonusInforBtn;                      // 每日人均分红
    [SerializeField] private Text m_BonudsInforText;                      // 人均分红文字
    [Header("集卡分红")]
    [SerializeField] private Text m_CardBounsInforText;                   // 分红卡数量文字
    [SerializeField] private GameObject m_CardBonusObj;                   // 分红卡按钮
    [SerializeField] private GameObject m_RedPointOfBonus;                // 分红卡按钮上面的红点

    /// <summary>
    /// Static, so the value outlives this component and any scene reload. A stored total above this
    /// value turns on the card button animation.
    /// </summary>
    private static int old_totalCardsCount;
    [Header("红包任务")]
    [SerializeField] private Button m_RedGiftTaskButton;                  // 红包任务
    [SerializeField] private GameObject m_RedPointForRedGiftTask;         // 红包任务红点
    [Header("红包雨")]
    [SerializeField] private Button m_RedGiftRainButton;                  // 红包雨按钮
    [SerializeField] private Transform[] m_Icons;                         // 4个图标
    [SerializeField] private Transform m_StartTrans;                      // 气泡生长的起始点
    [SerializeField] private GameObject m_EffectObj;                      // 气泡效果预制件
    /// <summary>
    /// Cooldown in minutes. It is compared with the elapsed minutes and converted to seconds (times
    /// 60) for the countdown text.
    /// </summary>
    [SerializeField] private float m_CoolingTime = 1f;
    [SerializeField] private Text m_CoolingTimeText;                      // 倒计时文字
    [Header("提现")]
    [SerializeField] private Button m_WithdrawButton;                     // 提现按钮
    [SerializeField] private Text m_HasMoneyText;                         // 提现中的额度
    [Header("每日签到领奖")]
    [SerializeField] private Button m_DailyCheckButton;                   // 每日签到领奖
    [SerializeField] private GameObject m_RedPointOfDaily;                // 每日签到领奖红点
    [SerializeField] private GameObject m_DailyObj;                       // 每日签到按钮旁边的图标
    [Header("转盘抽奖")]
    [SerializeField] private Button m_LotteryButton;                      // 转盘抽奖
    [SerializeField] private GameObject m_RedPointOfLottery;              // 转盘抽奖
    [SerializeField] private Transform m_ArrowTrans;                      // 幸运转盘的指针

    [Header("红包雨页面")] [SerializeField] private GameObject m_RedPacketRainPanel;                // 红包雨总页面
    [Header("每日签到领奖页面")] [SerializeField] private GameObject m_DailySignInPanel;                // 每日签到领奖总页面
    [Header("幸运转盘页面")] [SerializeField] private GameObject m_LotteryPanel;                       // 幸运转盘总页面
    [Header("提现页面")] [SerializeField] private GameObject m_WithdrawPanel;                          // 提现总页面
    [Header("红包任务")] [SerializeField] private GameObject m_RedPacketTaskPanel;                     // 红包任务总页面
    [Header("分红页面")] [SerializeField] private GameObject m_BonusInforPanel;                        // 每日人均红包总页面
    [Header("分红卡牌页面")] [SerializeField] private GameObject m_CardsBonusPanel;                     // 分红卡页面
    [Header("按钮特效")]
    [SerializeField]
    private GameObject m_ButtonPic;
    /// <summary>
    /// Set in Start to the TopInfoPanel object. The withdraw and rain panels hide it, and HideObj
    /// shows it again.
    /// </summary>
    public GameObject obj1;
    private int totalCardCount;
    private int cardTypeCount;
    private int redCardCount;
    private int blueCardCount;
    private int orangeCardCount;
    private int yellowCardCount;
    private int greenCardCount;
    private int m_CompletedTaskNum;
    private DateTime recordDate;
    private TimeSpan span;
    private float spanMinutes;
    private int spanSeconds;
    private GameObject effectObj;
    private int seconds;
    private int deltaSeconds;
    private int mins;
    private int deltaSecondsOut;
    /// <summary>
    /// Lets InitEffect start only when no bubble loop is running. InitEffect clears it, and the
    /// cooldown branch sets it again.
    /// </summary>
    private bool isStart = true;
    /// <summary>
    /// Condition of the bubble loop in InitEffect. Setting it to false ends the loop at its next
    /// 0.1 s check.
    /// </summary>
    private bool isInitEffect = true;
    /// <summary>
    /// Lets OnPlayLotteryAnimator start only once every 1.5 s, even though Update asks for it every
    /// frame.
    /// </summary>
    private bool isRotate = true;
    private void Awake()
    {
        // Both panels start hidden whether or not the feature is on.
        m_RedPacketRainPanel.SetActive(false);
        m_WithdrawPanel.SetActive(false);
        if (BuildSetting.Instance.showRedGift)
        {
            RecordLoginDays();
            foreach (var item in m_AllGameObject)
            {
                // Matched by GameObject name, so renaming these objects in the scene changes which
                // buttons are shown.
                if (item.gameObject.name == "BonusInformationButton" || item.gameObject.name == "CardBonusButton")
                {
                    continue;
                }
                item.SetActive(true);
            }
            if (GlobalVariableInfor.JudgeIsGetRewardOfNew() == false)
            {
                // Spawned only while the new-player reward is not taken. Its first child's Image
                // gets a 50% black tint.
                GameObject obj = Instantiate(Resources.Load<GameObject>("RedPacketCanvas")).transform.GetChild(0).gameObject;
                Image img = obj.GetComponent<Image>();
                img.color = new Color(0f, 0f, 0f, 0.5f);
            }
        }
        else
        {

            foreach (var item in m_AllGameObject)
            {
                item.SetActive(false);
            }
            // This return skips the listener wiring below, so with the feature off the rain and
            // withdraw buttons get no click handler from this class.
            return;
        }


        // 签到天数未满一个周期时正常显示,满周期且有复活奖励时继续显示,否则隐藏
        if (GlobalVariableInfor.Days >= GlobalVariableInfor.MaxDaysOfCycle && GlobalVariableInfor.CanReviveAwardCount <= 0)
        {
            m_DailyCheckButton.gameObject.SetActive(false);
        }
        //按钮监听事件
        m_RedGiftRainButton.onClick.AddListener(OpenRedGiftRainPanel);
        m_WithdrawButton.onClick.AddListener(OpenWithdrawPanel);


    }
    /// <summary>
    /// 记录登录天数: day 1 is the day of the first game. Marks today as a login day and counts the
    /// login days of the cycle whose sign-in award is not yet received; any left lights the red point.
    /// </summary>
    private void RecordLoginDays()
    {
        if (!PlayerPrefs.HasKey(GlobalVariableInfor.FirstGameTime))
        {
            PlayerPrefs.SetString(GlobalVariableInfor.FirstGameTime, DateTime.Now.ToString());
        }
        // Counts calendar days, with day 1 as the first play day. The time of day is dropped by
        // comparing dates. Example: first game yesterday at 23:00 gives today 1 + 1 = 2.
        GlobalVariableInfor.Days = (DateTime.Today - Convert.ToDateTime(GlobalVariableInfor.GetFirstGameTime()).Date).Days + 1;
        PlayerPrefs.SetInt(GlobalVariableInfor.CumulativeDays, GlobalVariableInfor.Days);
        // The key is the day number joined to the TodayLogin suffix, so each day gets its own
        // login flag.
        PlayerPrefs.SetInt(GlobalVariableInfor.Days + GlobalVariableInfor.TodayLogin, 1);
        GlobalVariableInfor.CanReviveAwardCount = 0;
        // Checks days 1 through min(Days, MaxDaysOfCycle). Example: Days 10 and a cycle of 7 check
        // days 1 to 7 only.
        for (int i = 1; i <= GlobalVariableInfor.Days && i <= GlobalVariableInfor.MaxDaysOfCycle; i++)
        {
            if (GlobalVariableInfor.GetDaysIsLogin(i) && !GlobalVariableInfor.IsAlreadyReviveAwardOfDays(i))
            {
                GlobalVariableInfor.CanReviveAwardCount++;
            }
        }
        // Only sets the flag. Clearing HasDailyCheck is not done here.
        if (GlobalVariableInfor.CanReviveAwardCount > 0)
        {
            PlayerPrefs.SetInt(GlobalVariableInfor.HasDailyCheck, 1);
        }
    }
    private void Start()
    {
        // Takes the first TopInfoPanel found in the scene. If there is none, .gameObject throws.
        obj1 = FindObjectOfType<TopInfoPanel>().gameObject;
    }

    private void OnEnable()
    {
        // Re-arms the jelly effect each time this object is enabled.
        GlobalVariableInfor.OpenRedPackerRainFX = true;
    }
    private void Update()
    {
        if (!BuildSetting.Instance.showRedGift)
        {
            return;
        }

        // These refreshes run every frame while the feature is on. They read their values from
        // GlobalVariableInfor on each call.
        DisplayBounsInfor(GlobalVariableInfor.YesterdayIncomeByBonus);
        JudgeHasCardCount();
        DisplayRedPointForTask();
        DisplayRedPointForRain();
        DisplayHasMoneyInfor(GlobalVariableInfor.GetMoneyOrPercentOfRedPacket(GlobalVariableInfor.P_HaveMoney));
        DisplayRedPointForDaily();
        DisplayRedPointForLottery();




    }

    /// <summary>
    /// 刷新分红
    /// </summary>
    /// <param name="bonus"></param>
    private void DisplayBounsInfor(double bonus = 212.35000610351562)
    {
        // Two decimals, e.g. 212.35000610351562 becomes "212.35 元".
        m_BonudsInforText.text = bonus.ToString("f2") + " 元";
    }

    public void OpenBonusPanel()
    {
        m_BonusInforPanel.SetActive(true);

        CollectInfoEvent.SendEvent(EventType.UI_ShareBonus, "分红奖励界面打开", "0");
        GameInfoEvent.SendGameEvent(GameEventType.UI_ShareBonus, "分红奖励界面打开", "0");
    }

    /// <summary>
    /// 分红卡面板点击方法
    /// </summary>
    public void OpenCardBonusPanel()
    {
        m_CardsBonusPanel.SetActive(true);
        UpdateOldCardCountInfor();

    }



    /// <summary>
    /// 显示分红卡数量信息
    /// </summary>
    /// <param name="cards"></param>
    private void DisplayCardBonusInfor(int cards = 0)
    {
        string cardCount = cards.ToString();
        // The number shown is cardTypeCount, the colours owned (0–5), not the total number of
        // cards.
        m_CardBounsInforText.text = cardCount + "/5";
        // The red point is off in every branch. The animator is turned on when all five colours
        // are owned, or when the stored total exceeds old_totalCardsCount. This method never turns
        // the animator off.
        if (cards <= 0)
        {
            m_RedPointOfBonus.SetActive(false);
        }
        else if (cards >= 5)
        {
            // 集满时不显示红点
            m_RedPointOfBonus.SetActive(false);
            m_CardBonusObj.GetComponent<Animator>().enabled = true;
        }
        else
        {
            // 有新的卡牌时播放按钮动画
            if (JudgeIsDisplayRedPoint())
            {
                m_CardBonusObj.GetComponent<Animator>().enabled = true;
                m_RedPointOfBonus.SetActive(false);
            }
            else
            {
                m_RedPointOfBonus.SetActive(false);
            }
        }

    }

    private bool JudgeIsDisplayRedPoint()
    {
        // Compares the total that JudgeHasCardCount stores each frame with the snapshot last taken
        // when the panel was opened.
        if (GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.TotalCardCount) > old_totalCardsCount)
        {
            //显示红点，
            return true;

        }
        return false;
    }

    private void UpdateOldCardCountInfor()
    {
        // 将总的卡牌数目赋值给旧的
        PlayerPrefs.SetInt(GlobalVariableInfor.OldTotalCardCount, GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.TotalCardCount));
        // Reads the value back so the static field matches what was just stored.
        old_totalCardsCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.OldTotalCardCount);

        CollectInfoEvent.SendEvent(EventType.UI_ShareCard, "分红卡界面打开", "0");
        GameInfoEvent.SendGameEvent(GameEventType.UI_ShareCard, "分红卡界面打开", "0");
    }


    /// <summary>
    /// 判断是否显示红点 
    /// </summary>
    private void JudgeHasCardCount()
    {
        #region 统计拥有卡牌数量--显示在界面上,背后的逻辑 红点提示

        // cardTypeCount counts colours with at least one card (0–5), not cards; e.g. red 3, blue 1,
        // others 0 gives cardTypeCount 2 and total 4.
        old_totalCardsCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.OldTotalCardCount);
        cardTypeCount = 0;
        redCardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.RedCard);
        // The count grows by one only when a colour has at least one card. The same pattern
        // repeats for each colour.
        cardTypeCount = redCardCount <= 0 ? cardTypeCount : ++cardTypeCount;
        blueCardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.BlueCard);
        cardTypeCount = blueCardCount <= 0 ? cardTypeCount : ++cardTypeCount;
        orangeCardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.OrangeCard);
        cardTypeCount = orangeCardCount <= 0 ? cardTypeCount : ++cardTypeCount;
        yellowCardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.YellowCard);
        cardTypeCount = yellowCardCount <= 0 ? cardTypeCount : ++cardTypeCount;
        greenCardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.GreenCard);
        cardTypeCount = greenCardCount <= 0 ? cardTypeCount : ++cardTypeCount;
        totalCardCount = redCardCount + blueCardCount + orangeCardCount + yellowCardCount + greenCardCount;
        // Both values are written to PlayerPrefs every frame. Other code reads them through
        // GlobalVariableInfor.
        PlayerPrefs.SetInt(GlobalVariableInfor.TotalCardCount, totalCardCount);
        PlayerPrefs.SetInt(GlobalVariableInfor.CardsType, cardTypeCount);
        DisplayCardBonusInfor(cardTypeCount);

        #endregion
    }




    /// <summary>
    /// 打开红包任务界面
    /// </summary>
    private void OpenRedGiftTaskPanel()
    {
        m_RedPacketTaskPanel.SetActive(true);
        CollectInfoEvent.SendEvent(EventType.UI_Quest, "红包任务界面打开", "0");
        GameInfoEvent.SendGameEvent(GameEventType.UI_Quest, "红包任务界面打开", "0");
    }

    /// <summary>
    /// 处理红包任务是否显示红点以及特效
    /// </summary>
    private void DisplayRedPointForTask()
    {
        // The task red point and the button animation both follow
        // GlobalVariableInfor.isReviveTask.
        if (GlobalVariableInfor.isReviveTask)
        {
            m_RedPointForRedGiftTask.SetActive(true);
            m_RedGiftTaskButton.GetComponent<Animator>().enabled = true;
        }
        else
        {
            m_RedPointForRedGiftTask.SetActive(false);
            m_RedGiftTaskButton.GetComponent<Animator>().enabled = false;
        }

    }



    /// <summary>
    /// 提现页面打开 隐藏当前界面
    /// </summary>
    private void OpenWithdrawPanel()
    {
        m_WithdrawPanel.SetActive(true);
        // Hides the top panel and the button effect. HideObj undoes both when the withdraw view is
        // left.
        obj1.SetActive(false);
        m_ButtonPic.SetActive(false);
    }
    public void HideObj()
    {
        // Only obj1 is checked for null; m_ButtonPic is assumed to be assigned.
        if (obj1 != null)
        {
            obj1.SetActive(true);
        }
        m_ButtonPic.SetActive(true);
    }


    /// <summary>
    /// 刷新提现当前有多少元
    /// </summary>
    /// <param name="hasMoney"></param>
    private void DisplayHasMoneyInfor(float hasMoney = 12.12f)
    {
        // Two decimals followed by 元, e.g. 12.12f becomes "12.12元".
        m_HasMoneyText.text = hasMoney.ToString("f2") + "元";
    }



    /// <summary>
    /// 每日签到红包页面
    /// </summary>
    private void OpenDailyCheckPanel()
    {
        m_DailySignInPanel.SetActive(true);
        CollectInfoEvent.SendEvent(EventType.UI_Sign, "签到界面打开", "0");
        GameInfoEvent.SendGameEvent(GameEventType.UI_Sign, "签到界面打开", "0");
    }

    /// <summary>
    /// 签到是否出现红点
    /// </summary>
    private void DisplayRedPointForDaily()
    {
        // DOTween.Play and DOTween.Pause act on every tween with the id "SignIn". The scale is
        // reset because a paused tween can leave the button part-way through.
        if (GlobalVariableInfor.GetHasDailyCheck())
        {
            m_RedPointOfDaily.SetActive(true);
            m_DailyObj.SetActive(true);
            DOTween.Play("SignIn");
            Debug.LogError("有红点提示的签到");
        }
        else
        {

            m_RedPointOfDaily.SetActive(false);
            m_DailyObj.SetActive(false);
            DOTween.Pause("SignIn");
            m_DailyCheckButton.transform.localScale = Vector3.one;
        }
    }

    #region 红包雨相关
    /// <summary>
    /// 调用广告成功后才能进入红包雨
    /// </summary>
    private void OpenRedGiftRainPanel()
    {
        CollectInfoEvent.SendEvent(EventType.PacketRain_Click, "红包雨参与", "0");
        GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Click, "红包雨参与", "0");
        // Runs when the ad finishes. Only a true result starts the rain: it stores the current
        // time under the CoolingTime key, opens the panel and hides the top UI. A false result
        // does nothing.
        Action<bool> onAdResult = result =>
        {
            if (result)
            {
                CollectInfoEvent.SendEvent(EventType.PacketRain_Finish, "红包雨完成", "0");
                GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Finish, "红包雨完成", "0");
                GlobalVariableInfor.isPlayRedPacketRain = true;
                PlayerPrefs.SetString(GlobalVariableInfor.CoolingTime, DateTime.Now.ToString());
                m_RedPacketRainPanel.SetActive(true);
                m_ButtonPic.SetActive(false);
                obj1.SetActive(false);
            }
        };
        MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RedGift, ADSpot.RewardVideoAD_RedGiftRain, onAdResult, false);

    }





    /// <summary>
    /// 处理红包雨按钮是否为特效高亮状态
    /// </summary>
    private void DisplayRedPointForRain()
    {
        // Elapsed minutes are rounded to two decimals by formatting and re-parsing. Example: 61 s
        // gives 1.02, which is above the default cooldown of 1, so the button is enabled.
        recordDate = Convert.ToDateTime(GlobalVariableInfor.GetRecordTime());
        span = DateTime.Now - recordDate;
        spanMinutes = float.Parse(span.TotalMinutes.ToString("f2"));
        spanSeconds = (int)(span.TotalSeconds);
        if (spanMinutes > m_CoolingTime)
        {
            m_RedGiftRainButton.interactable = true;
            m_CoolingTimeText.text = string.Empty;
            isInitEffect = true;
            // Keeps the effect from starting every frame. DisplayJellyEffect clears this flag
            // before its first yield and sets it again after the stagger plus 1.5 s, e.g. 2.5 s
            // with four icons.
            if (GlobalVariableInfor.OpenRedPackerRainFX)
            {
                StartCoroutine(DisplayJellyEffect());
            }
        }
        else
        {
            m_RedGiftRainButton.interactable = false;
            m_CoolingTimeText.text = ConvertSpanTime(m_CoolingTime);
            m_RedGiftRainButton.transform.localScale = Vector3.one;
            // In cooldown, the flags are reset so that when the cooldown ends the jelly effect can
            // start right away and a new bubble loop can begin. Setting isInitEffect to false ends
            // the running loop.
            GlobalVariableInfor.OpenRedPackerRainFX = true;
            isInitEffect = false;
            StopCoroutine(InitEffect());
            StopCoroutine(DisplayJellyEffect());
            isStart = true;
        }
    }


    /// <summary>
    /// 红包雨果冻效果-特效
    /// </summary>
    /// <returns></returns>
    private IEnumerator DisplayJellyEffect()
    {
        GlobalVariableInfor.OpenRedPackerRainFX = false;
        foreach (var item in m_Icons)
        {
            // Each icon squashes to (1.2, 0.7) over 0.3 s, with 0.25 s between icons. When any
            // squash finishes, all icons return to scale one over 0.1 s.
            item.DOScale(new Vector3(1.2f, 0.7f, 1f), 0.3f).OnComplete(() =>
            {
                foreach (var item1 in m_Icons)
                {
                    item1.DOScale(Vector3.one, 0.1f);
                }
            });
            yield return new WaitForSeconds(0.25f);
        }
        // isStart is cleared by InitEffect itself, so only one bubble loop is started until the
        // cooldown branch sets isStart again.
        if (isStart)
        {

            StartCoroutine(InitEffect());
        }

        yield return new WaitForSeconds(1.5f);
        GlobalVariableInfor.OpenRedPackerRainFX = true;

    }

    /// <summary> 
    /// 红包雨按钮左下角的生成气泡效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator InitEffect()
    {
        isStart = false;
        while (isInitEffect)
        {
            // The bubble position is kept as a local position, because SetParent is called with
            // worldPositionStays false. Bubbles spawn on a line under m_StartTrans with x between
            // −45.2 and 45.2, one every 0.1 s.
            float x = UnityEngine.Random.Range(-45.2f, 45.2f);
            float y = 0f;
            effectObj = GameObject.Instantiate(m_EffectObj, new Vector3(x, y, 0f), Quaternion.identity);
            effectObj.transform.SetParent(m_StartTrans, false);
            effectObj.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
    }


    /// <summary>
    /// 转化时间
    /// </summary>
    /// <returns></returns>
    private string ConvertSpanTime(float cooltime)
    {
        // Remaining seconds are the cooldown in seconds minus the elapsed seconds. Example: a
        // 1-minute cooldown with 45 s elapsed gives 15, shown as "00:15". A 5-minute cooldown with
        // 30 s elapsed gives 270, shown as "04:30". 60 or more minutes returns an empty string.
        seconds = (int)(cooltime * 60);
        deltaSeconds = seconds - spanSeconds;
        if (deltaSeconds < 10)
        {
            return string.Format("00:0{0}", deltaSeconds);
        }
        else if (deltaSeconds < 60)
        {
            return string.Format("00:{0}", deltaSeconds);
        }
        mins = deltaSeconds / 60;
        deltaSecondsOut = deltaSeconds - mins * 60;
        if (mins <= 0)
        {
            if (deltaSeconds < 10)
            {
                return string.Format("00:0{0}", deltaSeconds);
            }
            return string.Format("00:{0}", deltaSeconds);
        }
        else if (mins < 10)
        {
            if (deltaSecondsOut < 10)
            {
                return string.Format("0{0}:0{1}", mins, deltaSecondsOut);
            }
            else
            {
                return string.Format("0{0}:{1}", mins, deltaSecondsOut);
            }
        }
        else if (mins < 60)
        {
            if (deltaSecondsOut < 10)
            {
                return string.Format("{0}:0{1}", mins, deltaSecondsOut);
            }
            else
            {
                return string.Format("{0}:{1}", mins, deltaSecondsOut);
            }
        }
        return string.Empty;
    }

    #endregion
    #region  幸运转盘处理
    private void OpenLotteryPanel()
    {
        m_LotteryPanel.SetActive(true);
        CollectInfoEvent.SendEvent(EventType.UI_Wheel, "转盘界面打开", "0");
        GameInfoEvent.SendGameEvent(GameEventType.UI_Wheel, "转盘界面打开", "0");
    }

    /// <summary>
    /// 处理幸运转盘是否显示红点
    /// </summary>
    private void DisplayRedPointForLottery()
    {

        // While fewer than 10 spins are used, the arrow spins again every 1.5 s. The red point
        // stays off in both branches.
        if (GlobalVariableInfor.GetUseLotteryCount() < 10)
        {
            if (isRotate)
            {
                StartCoroutine(OnPlayLotteryAnimator());
            }
            m_RedPointOfLottery.SetActive(false);
        }
        else
        {
            m_RedPointOfLottery.SetActive(false);
            StopCoroutine(OnPlayLotteryAnimator());
            // When the spins are used up, the arrow is put back to its zero rotation.
            m_ArrowTrans.eulerAngles = Vector3.zero;
        }

    }


    private IEnumerator OnPlayLotteryAnimator()
    {
        isRotate = false;
        // Kills the previous tween by id so rotations do not stack. The new tween turns the arrow
        // −720° about z (two full turns) in 1 s, followed by a 0.5 s rest.
        DOTween.Kill("LotteryAnimator");
        m_ArrowTrans.DORotate(Vector3.forward * -720f, 1f, RotateMode.FastBeyond360).SetLoops(1).SetEase(Ease.InOutCirc).SetId("LotteryAnimator");
        yield return new WaitForSeconds(1.5f);
        isRotate = true;

    }
    #endregion
}
