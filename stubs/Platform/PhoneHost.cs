// Stand-in for the phone's side of the game (the Android activity and the UMEvent analytics class): no ad is played, analytics go to the log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Platform
{
    /// <summary>
    /// Answers the game's Java calls. unityShowAd plays no ad: two frames later it sends the game's
    /// callback by name (GameObject.Find(obj).SendMessage(method, "position|result")), as the SDK
    /// does, with result "0" when AdResult is "watched" and "1" otherwise. Analytics calls write
    /// their data to the log.
    /// </summary>
    public static class PhoneHost
    {
        /// <summary>"watched" (default) or "failed": the answer to the next ad requests. Engine.Reset restores "watched".</summary>
        public static string AdResult = "watched";

        static readonly AndroidJavaObject activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
        static readonly AndroidJavaObject umEvent = new AndroidJavaObject("com.elvotro.UMEvent");
        static readonly List<Answer> pending = new List<Answer>();

        class Answer { public string obj, method, message; public int frames; }

        static PhoneHost()
        {
            Engine.OnFrame += OnFrame;
            Engine.OnReset += () => { AdResult = "watched"; pending.Clear(); };
        }

        internal static object GetStatic(AndroidJavaObject owner, string field)
        {
            if (owner.className == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return activity;
            throw new Exception($"java.lang.NoSuchFieldError: {owner.className}.{field}");
        }

        internal static object Call(AndroidJavaObject owner, string method, object[] args)
        {
            switch (owner.className + "." + method)
            {
                case "com.unity3d.player.UnityPlayerActivity.unityShowAd":
                    string position = (string)args[0];
                    string message = position + "|" + (AdResult == "watched" ? "0" : "1");
                    Debug.Log($"[phone] unityShowAd {position} -> {AdResult}");
                    pending.Add(new Answer { obj = (string)args[1], method = (string)args[2], message = message, frames = 2 });
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.unityMoreGame":
                    Debug.Log("[phone] unityMoreGame");
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.unityLogEventMap":
                    return new AndroidJavaObject("java.util.HashMap");
                case "java.util.HashMap.put":
                    owner.map[(string)args[0]] = (string)args[1];
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.unityLogEvent":
                    string value = args[1] is AndroidJavaObject map
                        ? string.Join(", ", map.map.Select(p => p.Key + "=" + p.Value)) : (string)args[1];
                    Debug.Log($"[phone] logEvent {args[0]} {value}");
                    return null;
                case "com.elvotro.UMEvent.getInstance":
                    return umEvent;
                case "com.elvotro.UMEvent.gameEvent":
                    Debug.Log($"[phone] gameEvent {args[0]} {args[1]}");
                    return null;
            }
            throw new Exception($"java.lang.NoSuchMethodError: {owner.className}.{method}");
        }

        static void OnFrame()
        {
            foreach (Answer a in pending.ToList())
            {
                if (--a.frames > 0) continue;
                pending.Remove(a);
                GameObject go = GameObject.Find(a.obj);
                if (go != null) go.SendMessage(a.method, a.message);
            }
        }
    }
}
