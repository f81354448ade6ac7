/*
 * Forwards analytics events to LorbetraSdkUtil, flattening key-value string pairs into one
 * "key-value|key-value" string. It also tracks cumulative play time in playerInfo.loginTime and
 * logs an event when that time hits one of the milestone seconds. The static lastRecordTime is the
 * baseline that both SendTime and SetLoginTime subtract from Time.timeSinceLevelLoad.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CollectInfoEvent
{
    public static float lastRecordTime = 0;
    /// <summary>
    /// Milestones in whole seconds of total play time. The callback in SendTime compares its
    /// truncated time against these values by exact equality.
    /// </summary>
    public static int[] sendTimeArr = new int[] { 20, 40, 60, 120, 360, 600, 1200 };
    public static void SendEventForOneParam(string eventName, string param)
    {
        LorbetraSdkUtil.GetInstance().LogEvent(eventName, param);
    }

    /*
     * eg1:  e( "event_name")
     * 无参
     *
     * eg2:  e( "event_name", "num_0", 3, "num_1", 5)
     * key-value成对出现
     */
    public static void SendEvent(EventType eventType, params string[] event_params)
    {
        SendEvent(eventType.ToString(), event_params);

    }

    /**
     * eg1:  e( "event_name")
     * 无参
     *
     * eg2:  e( "event_name", "num_0", 3, "num_1", 5)
     * key-value成对出现
     */
    public static void SendEvent(string eventName, params string[] event_params)
    {
        
        StringBuilder builder = new StringBuilder();
        //根据传入的数据，进行数据格式转换
        if (event_params != null && event_params.Length > 0)
        {
            for (int i = 0; i < event_params.Length; i++)
            {
                // Parameters must come in key-value pairs; each even index reads the next element.
                // Tracing ["a","1","b","2"]: i=0 gives "a-1", i=1 adds "|", i=2 adds "b-2", and
                // i=3 is last and adds nothing, giving "a-1|b-2".
                if (i % 2 == 0)
                {
                    builder.Append(event_params[i]).Append("-").Append(event_params[i + 1]);
                }
                else if (i != event_params.Length - 1)
                {
                    builder.Append("|");
                }
            }
        }
        else
        {
            // With no parameters, the SDK receives an empty string rather than null.
            builder.Append("");
        }

        LorbetraSdkUtil.GetInstance().LogEvent(eventName, builder.ToString());
    }
   

    public static void SendTime()
    {
        List<int> timeFlagList = new List<int>();
        timeFlagList.AddRange(sendTimeArr);
      
        TimerMgr.StartRepeatTimer(0.0f, 1, int.MaxValue, () =>
        {
            // The cast truncates, so 59.7 seconds counts as 59.
            int playerGameTime = (int)(PlayerData.Instance.playerData.playerInfo.loginTime + (Time.timeSinceLevelLoad - lastRecordTime));
            if (timeFlagList.IndexOf(playerGameTime)>=0)
            {
                CollectInfoEvent.SendEvent(EventType.gt_time, "gametime", playerGameTime.ToString());
            }
        });
    }
    public static void SetLoginTime()
    {
        PlayerData.Instance.playerData.playerInfo.loginTime +=
            Time.timeSinceLevelLoad - lastRecordTime;
    }
}
