/*
 * Asks the Android activity for the daily gift count through unityGetDailyGiftTimes. It keeps 20
 * when the Java call throws, for example when not running on Android.
 */
using System;
using UnityEngine;

public static class GameExtension
{
    /// <summary> 获取每日礼包次数 </summary>
    public static int GetDailyGiftTimes(this LorbetraSdkUtil self)
    {
        int times = 20;
        try
        {
            using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject activityObject = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
                times = activityObject.Call<int>("unityGetDailyGiftTimes");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-unityGetDailyGiftTimes:" + e);
        }
        return times;
    }
}
