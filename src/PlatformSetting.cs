using System;
using UnityEngine;

/// <summary>
/// Calls on the phone's side that are not ads: the store's more-games page and leaving the game.
/// </summary>
public class PlatformSetting : MonoSingletonBase<PlatformSetting>
{
    public void MoreGame()
    {
        try
        {
            using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject activityObject = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
                activityObject.Call("unityMoreGame");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-MoreGame:" + e);
        }
    }

    /// <summary>
    /// The game saves in GameMgr.OnApplicationQuit, which quitting runs.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }
}
