/*
 * Bridges Unity and the Android host activity. It runs on a persistent GameObject named
 * CALLBACK_OBJ, so the host can send string messages back to OnAdCallback, OnAddInitCoint and the
 * limit setters. CreateAd stores a callback per ad position and asks the activity to show the ad.
 * The host later replies with "position|result", where "0" means success. LogEvent forwards
 * analytics, and the limit setters write host-controlled values into BuildSetting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LorbetraSdkUtil : MonoBehaviour
{
    public const string CALLBACK_OBJ = "LorbetraSdkUtil";
    static private LorbetraSdkUtil instance;
    private Dictionary<string, Action<bool>> callbackMap = new Dictionary<string, Action<bool>>();

    /// <summary>
    /// AddComponent runs Awake at once, which sets instance, so the newly created component is what
    /// gets returned.
    /// </summary>
    public static LorbetraSdkUtil GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject(CALLBACK_OBJ);
            go.AddComponent<LorbetraSdkUtil>();
        }
        return instance;
    }

    void Awake()
    {
        // The object must survive scene loads and keep the CALLBACK_OBJ name, or host replies
        // would find no receiver.
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    void OnDestroy()
    {
        // Clearing the reference lets the next GetInstance build a fresh object.
        instance = null;
    }

    /// <summary> 回调函数 </summary>
    public void OnAdCallback(string positionAdResult)
    {
        UIMgr.HidePanel(PanelType.WaitingPanel);
        // For "reward|0", the position is "reward" and the result is "0", which is success. A
        // reply with no '|' also defaults to "0".
        string[] split = positionAdResult.Split(new char[] { '|' });
        string postionName = split[0];
        string adResult = split.Length > 1 ? split[1] : "0";

        // Only positions with a pending callback are counted. The slot is nulled after use, so a
        // repeated reply for the same position does nothing.
        if (callbackMap.ContainsKey(postionName) && callbackMap[postionName] != null)
        {
            //统计广告成功展示的次数
            AdManager.Instance.AdSuccessStatistics(postionName);
            callbackMap[postionName](adResult == "0");     // 0 为成功
            callbackMap[postionName] = null;
        }
    }

    /// <summary> 创建广告 </summary>
    /// <param name="adPostionName">广告位名称</param>
    /// <param name="callback">成功为 true，失败为 false</param>
    public void CreateAd(string adPostionName, Action<bool> callback = null)
    {
        Debug.Log("CreateAd:" + adPostionName);
        // debug状态广告默认成功
        if (BuildSetting.Instance.adDefaultEnable)
        {
            // In this mode nothing is stored and no waiting panel is shown.
            callback?.Invoke(true);
            return;
        }

        try
        {
            // Stored before the host call. A new request for the same position replaces a pending
            // callback, and the entry stays if the call throws; the ad is then answered as failed.
            callbackMap[adPostionName] = callback;
            UIMgr.ShowPanel(PanelType.WaitingPanel);
            using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject activityObject = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
                // The host receives the object name and method name so it can reply later, on a
                // separate call into OnAdCallback.
                activityObject.Call("unityShowAd", adPostionName, CALLBACK_OBJ, "OnAdCallback");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-ShowAD:" + e);
            UIMgr.HidePanel(PanelType.WaitingPanel);
            callback?.Invoke(false);
        }
    }

    // 广告位是否开启
    public bool IsEnabledAd(string adPostionName)
    {
        // Every position counts as enabled, whatever its name.
        return true;
    }

    /// <summary> 事件统计 </summary>
    public void LogEvent(string key, string value = "")
    {
        try
        {
            // Any failure is only logged, and the event is dropped.
            using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject activityObject = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
                activityObject.Call("unityLogEvent", key, value);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-LogEvent:" + e);
        }
    }

    //事件统计,附带详情
    public void LogEvent(string key, Dictionary<string, string> dic)
    {
        try
        {
            using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject activityObject = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
                // The map comes from the host and is filled pair by pair through its put method. A
                // null dictionary throws inside the try and is only logged.
                AndroidJavaObject map = activityObject.Call<AndroidJavaObject>("unityLogEventMap");
                foreach (var item in dic)
                {
                    map.Call("put", item.Key, item.Value);
                }

                activityObject.Call("unityLogEvent", key, map);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-LogEvent:" + e);
        }
    }

    /// <summary>
    /// 改变读取的金币值，记录下改变量
    /// </summary>
    public int addInitCoinCount = 0;
    // 透传接口
    public void OnAddInitCoint(string coinCount)
    {
        Debug.Log("OnAddInitCoint " + coinCount);
        // TryParse writes 0 when the text is not a number, so for example "abc" replaces any
        // earlier value with 0.
        int.TryParse(coinCount, out addInitCoinCount);
    }

    // 后台控制金币上限
    public void SetCoinGiftLitmit(string countStr)
    {
        Debug.Log("SetCoinGiftLitmit " + countStr);
        int count;
        // Unlike OnAddInitCoint, invalid text leaves the current limit unchanged.
        if (!int.TryParse(countStr, out count))
        {
            Debug.LogError(" SetCoinGiftLitmit Error");
            return;
        }
        BuildSetting.Instance.coinGiftDailyLimit = count;
    }

    // 后台控制试用恐龙上限
    public void SetTryDinosaurLitmit(string countStr)
    {
        Debug.Log("SetTryDinosaurLitmit " + countStr);
        int count;
        if (!int.TryParse(countStr, out count))
        {
            Debug.LogError(" SetTryDinosaurLitmit Error");
            return;
        }

        BuildSetting.Instance.tryDinosaurDailyLimit = count;
    }
}
