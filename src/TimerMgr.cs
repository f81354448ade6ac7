/*
 * Runs timers as coroutines on CoroutineManager.Instance. Each timer gets a new id and is kept in
 * Timers until it finishes or StopTimer stops it. Each coroutine removes its own id at the end, so
 * stopping a finished id does nothing. Callbacks go through safeCall, so an exception is logged
 * instead of ending the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TimerMgr
{
    /// <summary>
    /// Ids start at 1 and only grow, so a stale id never matches a newer timer.
    /// </summary>
    private static long curid = 1;
    private static Dictionary<long, Coroutine> Timers = new Dictionary<long, Coroutine>();

    private static void safeCall(Action call)
    {
        if (call == null) return;

        try
        {
            call();
        }
        catch (Exception ex)
        {
            Debug.LogError($"{ex.Message}-{ex.StackTrace}");
        }
    }

    public static long StartSimpletTimer(float delay, Action onTimeCall)
    {
        // With repeatTimes 0, onTimeCall is passed as the end callback and runs once after the
        // delay. StartTimer always yields before doing anything, so the coroutine can be stored
        // after StartCoroutine returns.
        Timers[curid] = CoroutineManager.Instance.StartCoroutine(StartTimer(curid, delay, 0, float.MaxValue, 0, null, onTimeCall));
        return curid++;
    }

    public static long StartRepeatTimer(float delay, float interval, int repeatTimes, Action onTimeCall, Action onEndCallback = null)
    {
        // For example, delay 1, interval 2 and repeats 3 call at 1, 3 and 5 s, then run the end
        // callback at 7 s. Passing int.MaxValue repeats without end.
        Timers[curid] = CoroutineManager.Instance.StartCoroutine(StartTimer(curid, delay, interval, float.MaxValue, repeatTimes, onTimeCall, onEndCallback));
        return curid++;
    }

    public static long StartIntervalRepeatTimer(float duration, float interval, int repeatTimes, Action onTimeCall, Action onIntervalCall)
    {
        // The first onTimeCall runs inside StartCoroutine, and no repeats end the timer there, so
        // the id is taken and listed first and the coroutine kept only while it still runs.
        long id = curid++;
        Timers[id] = null;
        Coroutine timer = CoroutineManager.Instance.StartCoroutine(StartIntervalRepeatTimerCoroutine(id, duration, interval, repeatTimes, onTimeCall, onIntervalCall));
        if (Timers.ContainsKey(id)) Timers[id] = timer;
        return id;
    }

    public static long StartFramesTimer(int frameOut, Action onFrameCall)
    {
        // With no frame to wait the call and the end run inside StartCoroutine, as above.
        long id = curid++;
        Timers[id] = null;
        Coroutine timer = CoroutineManager.Instance.StartCoroutine(StartTimerByFrame(id, frameOut, onFrameCall));
        if (Timers.ContainsKey(id)) Timers[id] = timer;
        return id;
    }

    /// <summary>
    /// Each cycle runs onTimeCall, waits duration, runs onIntervalCall, then waits interval. With
    /// duration 1, interval 0.5 and 2 repeats, the calls come at 0, 1, 1.5 and 2.5 s, and the id is
    /// removed at 3 s.
    /// </summary>
    static IEnumerator StartIntervalRepeatTimerCoroutine(long id, float duration, float interval, int repeatTimes, Action onTimeCall, Action onIntervalCall)
    {
        if (repeatTimes > 0)
        {
            while (repeatTimes > 0)
            {
                safeCall(onTimeCall);
                yield return new WaitForSeconds(duration);
                safeCall(onIntervalCall);
                yield return new WaitForSeconds(interval);

                if (repeatTimes < int.MaxValue) { repeatTimes--; }
            }
        }

        Timers.Remove(id);
    }

    static IEnumerator StartTimer(long id, float start, float interval, float duration, int repeatTimes, Action onTimeCall, Action onEndCallBack)
    {
        yield return new WaitForSeconds(start);
        if (repeatTimes > 0)
        {
            if (duration < float.MaxValue)
            {
                // The duration becomes an absolute real-time deadline counted from after the start
                // delay. Both callers above pass float.MaxValue, so no deadline applies.
                duration += Time.realtimeSinceStartup;
            }

            while (repeatTimes > 0 && Time.realtimeSinceStartup < duration)
            {
                safeCall(onTimeCall);
                yield return new WaitForSeconds(interval);
                if (repeatTimes < int.MaxValue) { repeatTimes--; }
            }
        }
        safeCall(onEndCallBack);
        Timers.Remove(id);
    }

    static IEnumerator StartTimerByFrame(long id, int frame, Action onTimeCall)
    {
        while (frame > 0)
        {
            // Each yield waits one frame, so a frameOut of 3 runs the call on the third frame
            // after the start.
            yield return 0;
            frame--;
        }
        safeCall(onTimeCall);
        Timers.Remove(id);
    }

    public static void StopTimer(long timerId)
    {
        // Unknown or finished ids are ignored. The entry is removed before the coroutine is
        // stopped.
        if (Timers.TryGetValue(timerId, out var t))
        {
            Timers.Remove(timerId);
            if (CoroutineManager.Instance != null) CoroutineManager.Instance.StopCoroutine(t);
        }
    }
}
