/*
 * Drives one row of a red-packet task list, chosen by the serialized task id 1 to 4. Awake builds
 * the key "Task_" plus the id, fetches the row text from RedPacketSystemData and wires the two
 * buttons. OnEnable resets the row to its go state, and Update then recomputes progress every
 * frame from GlobalVariableInfor counters and a target read by the same key. Progress at the
 * target with no claimed flag shows the award button and sends a completion event once per task,
 * while a claimed flag shows a disabled completed button. Clicking the award button stores the
 * claimed flag, sets the global revive flags and spawns a red-packet canvas after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RedPacketTaskItem:MonoBehaviour
{
    #region 当前任务唯一id
    /// <summary>
    /// Picks which counter, target and claimed-flag key this row uses; ids outside 1 to 4 match no
    /// case in UpdateTaskInfor, and JudegIsCompleteTask returns false for them.
    /// </summary>
    [Header("任务Id")]
    [SerializeField] private int m_TaskId;
    /// <summary>
    /// Built in Awake as "Task_" plus the id, e.g. id 3 gives "Task_3", and used to look up this
    /// row's text and target.
    /// </summary>
    private string m_TaskKey;
    #endregion


    #region 任务内容Text
    [Header("任务内容Text")]
    [SerializeField] private Text m_TaskContentText;
    /// <summary>
    /// Serialized, but Awake overwrites it with the looked-up text before displaying it.
    /// </summary>
    [SerializeField]private string m_TaskContent;
    #endregion

    #region 进度条
    /// <summary>
    /// Its fillAmount is set to count divided by target, which lies between 0 and 1 once count is
    /// clamped.
    /// </summary>
    [Header("进度条")]
    [SerializeField] private Image m_SliderImg;
    #endregion

    #region 任务进度Text
    /// <summary>
    /// Shows progress as count slash target, e.g. "2/5".
    /// </summary>
    [Header("任务进度内容")]
    [SerializeField] private TextMeshProUGUI m_ProcessValueText;
    #endregion

    #region 勾选物体
    /// <summary>
    /// Every path in this script sets it inactive; nothing here turns it on.
    /// </summary>
    [Header("任务完成勾选Obj")]
    [SerializeField] private GameObject m_CheckObj;
    #endregion

    #region 前往按钮
    /// <summary>
    /// The go button's label switches between the go text and the completed text, and the button is
    /// made non-interactable once the task is claimed.
    /// </summary>
    [Header("前往、领取按钮")]
    [SerializeField] private  Text m_GoButtonText;
    [SerializeField] private GameObject m_GoButtonObj;
    /// <summary>
    /// Shown instead of the go button while progress has reached the target and the reward is
    /// unclaimed.
    /// </summary>
    [SerializeField] private GameObject m_GetAwardButtonObj;
    #endregion

    #region 进度数据
    /// <summary>
    /// Progress taken from the task's counter and clamped to m_TaskTarget each frame.
    /// </summary>
    private int count;
    /// <summary>
    /// Claimed flag, re-read each frame by JudegIsCompleteTask and checked by GoButtonOnClick.
    /// </summary>
    private bool isCompleteTask;
    private int isReviveCount;//是否复活次数
    /// <summary>
    /// Re-fetched from RedPacketSystemData each frame; a target of zero clamps count to 0 and makes
    /// the fill ratio 0f/0f, which is NaN.
    /// </summary>
    private int m_TaskTarget;//任务目标之

    #endregion

    /// <summary>
    /// Awake runs before OnEnable, so this first UpdateTaskInfor call is followed by JudgeTaskInfor
    /// resetting the buttons, and the first Update then restores the computed state.
    /// </summary>
    private void Awake()
    {
       //设置数据
        m_TaskKey = "Task_" + m_TaskId;
        //拿到唯一任务Id设置任务内容文本
        m_TaskContent = SingletonBase<RedPacketSystemData>.Instance.GetContentText(m_TaskKey);
        // Prefixes the looked-up text with a bullet before display.
        m_TaskContentText.text = "● "+m_TaskContent;
        //绑定事件
        m_GoButtonObj.GetComponent<Button>().onClick.AddListener(GoButtonOnClick);
        // Listeners are added only in Awake, so re-enabling the row does not add duplicate
        // handlers.
        m_GetAwardButtonObj.GetComponent<Button>().onClick.AddListener(GetAwardOnClick);
        //隐藏前往任务勾选
        m_CheckObj.SetActive(false);
        //更新任务信息
        UpdateTaskInfor();
    }

    /// <summary>
    /// Each time the row is shown it starts from the go state, and Update corrects it on the next
    /// frame.
    /// </summary>
    private void OnEnable()
    {
        //加载任务信息
        JudgeTaskInfor();
    }

    /// <summary>
    /// Polling every frame keeps the row in step with counters and flags changed elsewhere, at the
    /// cost of repeating the lookups and GetComponent calls each frame.
    /// </summary>
    private void Update()
    {
        //实时更新任务信息
        UpdateTaskInfor();
    }

    /// <summary>
    /// 判断加载任务信息
    /// </summary>
    private void JudgeTaskInfor()
    {
      m_CheckObj.SetActive(false);
      DisplayButton(true,false);
      m_GoButtonText.text = "立即前往";
    }
    /// <summary>
    /// 更新任务信息
    /// </summary>

    private void UpdateTaskInfor()
    {
        //判断任务是否完成
        isCompleteTask = JudegIsCompleteTask();
         // The four cases differ mainly in which GlobalVariableInfor counter they read; because of
         // the clamp, count never exceeds the target, so the first branch is reached just when
         // count equals the target and the task is unclaimed.
         switch (m_TaskId)
         {
                 //【任务1】：首次复活游戏
              case 1:
                 //获取完成任务进度
                  count =  GlobalVariableInfor.GetCompleteNumber();
                 //设置目标值
                  m_TaskTarget =  SingletonBase<RedPacketSystemData>.Instance.GetTargetText(m_TaskKey);
                 //判断数量防止溢出
                  count = count > m_TaskTarget ? m_TaskTarget : count;
                 //设置进度条
                 m_SliderImg.fillAmount = (float)count / (float)m_TaskTarget;
                 //设置任务进度数值
                  m_ProcessValueText.SetText($"{count}/{m_TaskTarget}");

                 // Reached when progress is full and unclaimed, e.g. count 7 with target 5 clamps
                 // to 5, giving fill 1 and "5/5"; the row then shows only the award button and
                 // sets isReviveTask.
                 if (count>=m_TaskTarget&&isCompleteTask==false)
                  {
                          //完成任务
                           GlobalVariableInfor.isReviveTask = true;

                          //隐藏勾选框
                         m_CheckObj.SetActive(false);
                          //【可点击】显示领奖按钮
                          m_GoButtonObj.GetComponent<Button>().interactable = true;
                          DisplayButton(false,true);
                          //发送复活任务参与
                          if (GlobalVariableInfor.JudgeTheEventIsSend(m_TaskId)==false)
                          {
                              // The events go out only while JudgeTheEventIsSend reports false for
                              // this id.
                              CollectInfoEvent.SendEvent(EventType.QuestAccomplished,"红包任务完成",$"任务编号:{m_TaskId}");
                              // Sends the same completion data through a second event call that
                              // takes its own event type enum.
                              GameInfoEvent.SendGameEvent(GameEventType.QuestAccomplished,"红包任务完成",$"任务编号:{m_TaskId}");
                              // Stores 1 under IsSendCompleteEvent followed by the id, e.g. id 1
                              // appends "1", so each task gets its own flag.
                              PlayerPrefs.SetInt(GlobalVariableInfor.IsSendCompleteEvent+m_TaskId,1);
                          }
                   }
                  //判断是否完成
                    else
                     {
                        // Claimed: the go button is shown with the completed label and made
                        // non-interactable, so clicks on it do not reach GoButtonOnClick.
                        if (isCompleteTask)
                        {
                           m_GoButtonText.text = "已完成";
                           m_GoButtonObj.GetComponent<Button>().interactable = false;
                           //【不能点击】显示已领取按钮
                            DisplayButton(true,false);
                     }
                        else if (isCompleteTask==false&&count<m_TaskTarget)
                        {
                            //隐藏勾选框
                            m_CheckObj.SetActive(false);
                            //【可点击】显示前往按钮
                            DisplayButton(true,false);
                             //更改前往文本
                            m_GoButtonText.text = "立即前往";
                             //可点击
                             m_GoButtonObj.GetComponent<Button>().interactable = true;
                        }
                     }
                 break;

                 //【任务2】：打开红包雨
                 case 2:
                     //获取完成任务进度
                     count =  GlobalVariableInfor.GetOpenRedPacketRainNumber();
                     //设置目标值
                     m_TaskTarget =  SingletonBase<RedPacketSystemData>.Instance.GetTargetText(m_TaskKey);
                     //判断数量防止溢出
                     count = count > m_TaskTarget ? m_TaskTarget : count;
                     //设置进度条
                     m_SliderImg.fillAmount = (float)count / (float)m_TaskTarget;
                     //设置任务进度数值
                     m_ProcessValueText.SetText($"{count}/{m_TaskTarget}");

                     // Task 2 makes the same three-way choice on GetOpenRedPacketRainNumber
                     // progress: full and unclaimed shows the award button, claimed shows the
                     // disabled completed button, and partial shows the go button.
                     if (count>=m_TaskTarget&&isCompleteTask==false)
                     {
                             //完成任务
                             GlobalVariableInfor.isReviveTask = true;
                             //隐藏勾选框
                             m_CheckObj.SetActive(false);
                             //【可点击】显示领奖按钮
                             DisplayButton(false,true);
                             //发送复活任务参与
                             if (GlobalVariableInfor.JudgeTheEventIsSend(m_TaskId)==false)
                             {
                                 CollectInfoEvent.SendEvent(EventType.QuestAccomplished,"红包任务完成",$"任务编号:{m_TaskId}");
                                 GameInfoEvent.SendGameEvent(GameEventType.QuestAccomplished,"红包任务完成",$"任务编号:{m_TaskId}");
                                 // PlayerPrefs.Save is not called here, so this write reaches disk
                                 // on Unity's normal save timing.
                                 PlayerPrefs.SetInt(GlobalVariableInfor.IsSendCompleteEvent+m_TaskId,1);
                             }
                     }
                     //判断是否完成
                     else
                     {
                         if (isCompleteTask)
                         {
                             m_GoButtonText.text = "已完成";
                             m_GoButtonObj.GetComponent<Button>().interactable = false;
                             //【不能点击】显示已领取按钮
                             DisplayButton(true,false);
                         }
                         else if (isCompleteTask==false&&count<m_TaskTarget)
                         {
                             //隐藏勾选框
                             m_CheckObj.SetActive(false);
                             //【可点击】显示前往按钮
                             DisplayButton(true,false);
                             //更改前往文本
                             m_GoButtonText.text = "立即前往";
                             //可点击
                             m_GoButtonObj.GetComponent<Button>().interactable = true;
                         }
                     }
                  break;

                 //【任务3】：拆红包到XX次
                 case 3:
                     //获取完成任务进度
                     count =  GlobalVariableInfor.GetCompleteRedPacketCount();
                     //设置目标值
                     m_TaskTarget =  SingletonBase<RedPacketSystemData>.Instance.GetTargetText(m_TaskKey);
                     //判断数量防止溢出
                     count = count > m_TaskTarget ? m_TaskTarget : count;
                     //设置进度条
                     m_SliderImg.fillAmount = (float)count  / (float)m_TaskTarget;
                     //设置任务进度数值
                     m_ProcessValueText.SetText($"{count}/{m_TaskTarget}");

                     // Task 3 repeats the same branches on the count returned by
                     // GetCompleteRedPacketCount.
                     if (count>=m_TaskTarget&&isCompleteTask==false)
                     {
                             //完成任务
                             GlobalVariableInfor.isReviveTask = true;
                             //隐藏勾选框
                             m_CheckObj.SetActive(false);
                             //【可点击】显示领奖按钮
                             DisplayButton(false,true);
                             //发送复活任务参与
                             if (GlobalVariableInfor.JudgeTheEventIsSend(m_TaskId)==false)
                             {
                                 CollectInfoEvent.SendEvent(EventType.QuestAccomplished,"红包任务完成",$"任务编号:{m_TaskId}");
                                 GameInfoEvent.SendGameEvent(GameEventType.QuestAccomplished,"红包任务完成",$"任务编号:{m_TaskId}");
                                 PlayerPrefs.SetInt(GlobalVariableInfor.IsSendCompleteEvent+m_TaskId,1);
                             }
                     }
                     //判断是否完成
                     else
                     {
                         // Claimed state for task 3, which GetAwardOnClick writes under
                         // CompleteRedPacketCountInfor.
                         if (isCompleteTask)
                         {
                             m_GoButtonText.text = "已完成";
                             m_GoButtonObj.GetComponent<Button>().interactable = false;
                             //【不能点击】显示已领取按钮
                             DisplayButton(true,false);
                         }
                         else if (isCompleteTask==false&&count<m_TaskTarget)
                         {
                             //隐藏勾选框
                             m_CheckObj.SetActive(false);
                             //【可点击】显示前往按钮
                             DisplayButton(true,false);
                             //更改前往文本
                             m_GoButtonText.text = "立即前往";
                             //可点击
                             m_GoButtonObj.GetComponent<Button>().interactable = true;
                         }
                     }

                     break;

                 //【任务4】：观看广告到XX次
                 case 4:
                     //获取完成任务进度
                     count =  GlobalVariableInfor.GetWatchVideoCount();
                     //设置目标值
                     m_TaskTarget =  SingletonBase<RedPacketSystemData>.Instance.GetTargetText(m_TaskKey);
                     //判断数量防止溢出
                     count = count > m_TaskTarget ? m_TaskTarget : count;
                     //设置进度条
                     m_SliderImg.fillAmount = (float)count / (float)m_TaskTarget;
                     //设置任务进度数值
                     m_ProcessValueText.SetText($"{count}/{m_TaskTarget}");

                     // Task 4 uses GetWatchVideoCount; its go button opens the lottery panel
                     // rather than an ad.
                     if (count>=m_TaskTarget&&isCompleteTask==false)
                     {
                             //完成任务
                             GlobalVariableInfor.isReviveTask = true;
                             //隐藏勾选框
                             m_CheckObj.SetActive(false);
                             //【可点击】显示领奖按钮
                             DisplayButton(false,true);
                             //发送复活任务参与
                             if (GlobalVariableInfor.JudgeTheEventIsSend(m_TaskId)==false)
                             {
                                 CollectInfoEvent.SendEvent(EventType.QuestAccomplished,"红包任务完成",$"任务编号:{m_TaskId}");
                                 GameInfoEvent.SendGameEvent(GameEventType.QuestAccomplished,"红包任务完成",$"任务编号:{m_TaskId}");
                                 PlayerPrefs.SetInt(GlobalVariableInfor.IsSendCompleteEvent+m_TaskId,1);
                             }
                     }
                     //判断是否完成
                     else
                     {
                         // Once claimed, the completed label and disabled button are reapplied
                         // every frame for as long as the claimed flag reads true.
                         if (isCompleteTask)
                         {
                             m_GoButtonText.text = "已完成";
                             m_GoButtonObj.GetComponent<Button>().interactable = false;
                             //【不能点击】显示已领取按钮
                             DisplayButton(true,false);
                         }
                         else if (isCompleteTask==false&&count<m_TaskTarget)
                         {
                             //隐藏勾选框
                             m_CheckObj.SetActive(false);
                             //【可点击】显示前往按钮
                             DisplayButton(true,false);
                             //更改前往文本
                             m_GoButtonText.text = "立即前往";
                             //可点击
                             m_GoButtonObj.GetComponent<Button>().interactable = true;
                         }
                     }
                     // No default case: any other id leaves count, target, bar and texts
                     // untouched.
                     break;
         }
    }

    /// <summary>
    /// 判断任务是否完成
    /// </summary>
    /// <returns>是否完成任务</returns>
    private bool JudegIsCompleteTask()
    {
      // Maps the id to the key whose stored claimed value is checked; GetAwardOnClick writes
      // "true" under the same four keys, one per case.
      switch (m_TaskId)
      {
          //【任务1】：首次复活游戏
          case 1:
                // bool.Parse accepts only true or false, ignoring case and surrounding whitespace,
                // and throws FormatException otherwise, so the lookup must return one of those
                // strings.
                return bool.Parse(GlobalVariableInfor.JudegIsCompleteTask(GlobalVariableInfor.CompleteNumberInfor));

          //【任务2】：打开红包雨
          case 2:
              return bool.Parse(GlobalVariableInfor.JudegIsCompleteTask(GlobalVariableInfor.OpenRedPacketRainNumberInfor));

          //【任务3】：拆红包到XX次
          case 3:
              return bool.Parse(GlobalVariableInfor.JudegIsCompleteTask(GlobalVariableInfor.CompleteRedPacketCountInfor));

          //【任务4】：观看广告到XX次
          case 4:
              return bool.Parse(GlobalVariableInfor.JudegIsCompleteTask(GlobalVariableInfor.WatchVideoCountInfor));

          // Unknown ids count as unclaimed.
          default:

              return false;
      }
    }

    /// <summary>
    /// 前往按钮点击事件
    /// </summary>
    private void GoButtonOnClick()
    {
        // For an unclaimed task, any task-specific action runs first and the task panel is then
        // hidden; a claimed task instead just disables the button again.
        if (isCompleteTask==false)
        {
            //【任务1】
            if (m_TaskId==1)
            {
                //暂无操作
            }
            //【任务2】
            else if (m_TaskId==2)
            {
                // Participation events are sent on click, before the ad result is known.
                CollectInfoEvent.SendEvent(EventType.PacketRain_Click,"红包雨参与","0");
                GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Click,"红包雨参与","0");
                // The rain panel opens and the finish event is sent only when the ad callback
                // reports success. The panel is found now: the task page is hidden before the ad answers.
                RedPacketTaskPanel taskPanel = FindObjectOfType<RedPacketTaskPanel>();
                // The callback receives the ad outcome; on false nothing happens and the rain flag
                // stays unchanged.
                MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.RedGift,ADSpot.RewardVideoAD_RedGiftRain, (result) =>
                {
                    //观看广告完成
                    if (result)
                    {
                       //开启红包雨（播放红包雨）
                        GlobalVariableInfor.isPlayRedPacketRain = true;
                       taskPanel.m_RedPacketRainPanel.SetActive(true);
                       // The finish events fire only after a successful ad, once the rain flag and
                       // panel have been set.
                       CollectInfoEvent.SendEvent(EventType.PacketRain_Finish,"红包雨完成","0");
                       GameInfoEvent.SendGameEvent(GameEventType.PacketRain_Finish,"红包雨完成","0");
                    }
                },false);
            }
            //【任务3】
            else if (m_TaskId==3)
            {
                //不做处理，只显示红包达
            }
            //【任务4】
            else if (m_TaskId==4)
            {
                //跳转抽奖
                FindObjectOfType<RedPacketTaskPanel>().m_LotteryPanel.SetActive(true);
            }
            //返回主页
            FindObjectOfType<RedPacketTaskPanel>().gameObject.SetActive(false);
        }
        else
        {
            //不做处理，按钮已经不可点击
            m_GoButtonObj.GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// 领奖按钮点击事件
    /// </summary>
    private void GetAwardOnClick()
    {
        // Participation events go out before any state changes; the finish events are sent at the
        // end.
        CollectInfoEvent.SendEvent(EventType.QuestReward_Click,"红包任务领奖参与",$"任务编号:{m_TaskId}");
        GameInfoEvent.SendGameEvent(GameEventType.QuestReward_Click,"红包任务领奖参与",$"任务编号:{m_TaskId}");
        //设置任务信息
        switch (m_TaskId)
        {
            // Each case writes "true" under the key that JudegIsCompleteTask passes for the same
            // id, so from the next frame UpdateTaskInfor shows the completed state.
            case 1:
                PlayerPrefs.SetString(GlobalVariableInfor.CompleteNumberInfor,"true");
                break;
            case 2:
                PlayerPrefs.SetString(GlobalVariableInfor.OpenRedPacketRainNumberInfor,"true");
                break;
            case 3:
                PlayerPrefs.SetString(GlobalVariableInfor.CompleteRedPacketCountInfor,"true");
                
                break;
            case 4:
                PlayerPrefs.SetString(GlobalVariableInfor.WatchVideoCountInfor,"true");

                break;
        }
       
       
        //设置完成任务奖励领取状态
        GlobalVariableInfor.isReviveTask = false;
        // isReviveTask is cleared and isTaskRevive set on every claim, including for ids that have
        // no case above.
        GlobalVariableInfor.isTaskRevive = true;
        // Invoke calls by method name, so renaming InitRedPacket without changing this string
        // stops the call; the canvas appears 0.3 seconds later.
        Invoke("InitRedPacket",0.3f);
        CollectInfoEvent.SendEvent(EventType.QuestReward_Finish,"红包任务领奖完成",$"任务编号:{m_TaskId}");
        GameInfoEvent.SendGameEvent(GameEventType.QuestReward_Finish,"红包任务领奖完成",$"任务编号:{m_TaskId}");
    }

    
    /// <summary>
    /// 复活红包
    /// </summary>
    private void InitRedPacket()
    {
       // Resources.Load looks the prefab up by path inside a Resources folder; if none is named
       // RedPacketCanvas it returns null and Instantiate throws.
       Instantiate(Resources.Load<GameObject>("RedPacketCanvas"));
    }

    /// <summary>
    /// 显示
    /// </summary>
    private void DisplayButton(bool showGoButton,bool showGetAwardButton)
    {
       // Every caller passes exactly one true, so only one of the two buttons is visible at a
       // time.
       m_GoButtonObj.SetActive(showGoButton);
       m_GetAwardButtonObj.SetActive(showGetAwardButton);
    }
}
