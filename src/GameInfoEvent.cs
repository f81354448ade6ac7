/*
 * Forwards game events to a Java singleton through Unity's Android bridge, passing the event type
 * name and a parameter string to its gameEvent method. The Java class and instance handles are
 * created on first use and cached in static fields shared by both overloads. Any exception from
 * the bridge is only logged.
 */
using System;
using System.Text;
using UnityEngine;

public class GameInfoEvent
{
    private static AndroidJavaClass ajc;
    private static AndroidJavaObject ajo;
    public static void SendGameEvent(GameEventType gameEventType)
    {
        StringBuilder eventParm = new StringBuilder();
        try
        {
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
            }
            if (ajo == null)
            {
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }
            ajo.Call("gameEvent", new string[] { gameEventType.ToString(), eventParm.ToString() });
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Pairs are joined as key-value with "|" between them, so {"a","b","c","d"} becomes "a-b|c-d";
    /// a null or empty array sends an empty string.
    /// </summary>
    public static void SendGameEvent(GameEventType gameEventType, params string[] event_params)
    {
        StringBuilder eventParm = new StringBuilder();

        if (event_params != null && event_params.Length > 0)
        {
            for (int i = 0; i < event_params.Length; i++)
            {
                if (i % 2 == 0)
                {
                    eventParm.Append(event_params[i]).Append("-").Append(event_params[i + 1]);
                }
                else
                {
                    if (i != event_params.Length - 1)
                    {
                        eventParm.Append("|");
                    }
                }
            }
        }
        else
        {
            eventParm.Append("");
        }

        try
        {
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
            }
            if (ajo == null)
            {
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }
            // The string array binds as the whole params object[] argument list, so gameEvent
            // receives two strings.
            ajo.Call("gameEvent", new string[] { gameEventType.ToString(), eventParm.ToString() });
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
