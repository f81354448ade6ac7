using System;
using System.Collections.Generic;
using UnityEngine;

public static class Util
{
    /// <summary>
    /// Unix seconds to local time; 0 gives 1 January 1970.
    /// </summary>
    public static DateTime TimeStamp2DateTime(int timeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime;
    }

    /// <summary>
    /// Local time to Unix seconds.
    /// </summary>
    public static int DateTime2TimeStamp(DateTime dateTime)
    {
        return (int)new DateTimeOffset(dateTime).ToUnixTimeSeconds();
    }

    /// <summary>
    /// True when both times fall on the same calendar day.
    /// </summary>
    public static bool IsSameDay(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }

    /// <summary>
    /// 3725 gives "01:02:05".
    /// </summary>
    public static string SecondsToTimeStr(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    /// <summary>
    /// Fills list with the T of each direct child of parent, in child order; children without a T
    /// are skipped.
    /// </summary>
    public static void GetItemList<T>(Transform parent, ref List<T> list) where T : Component
    {
        list = new List<T>();
        for (int i = 0; i < parent.childCount; i++)
        {
            T item = parent.GetChild(i).GetComponent<T>();
            if (item != null)
            {
                list.Add(item);
            }
        }
    }
}
