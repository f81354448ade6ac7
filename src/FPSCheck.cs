/*
 * Measures frame rate by counting Update calls until at least updateInterval seconds of real time
 * have passed, then divides the frame count by the elapsed time. Each result is stored in curFPS
 * and written into a six-slot ring buffer, which GetAverageFPS averages. Awake publishes the
 * component through Instance so other scripts can read the latest value.
 */
using UnityEngine;

public class FPSCheck : MonoBehaviour
{
    public static FPSCheck Instance;
    /// <summary>  
    /// 更新的时间频率  
    /// </summary>  
    public float updateInterval = 0.5f;
    /// <summary>  
    /// 当前Frame是第几帧  
    /// </summary>  
    private int frameIndex;
    /// <summary>  
    /// 整个算法的起始时间  
    /// </summary>  
    private float lastFrameTime;
    /// <summary>  
    /// 当前的fps  
    /// </summary>  
    public float curFPS;

    public const int Min_FPS = 17;

    /// <summary>
    /// CHECK_LEN is a constant, so it can size this array even though it is declared below it.
    /// </summary>
    private float[] fpsArr = new float[CHECK_LEN];
    private const int CHECK_LEN = 6;
    private int fpsArrIndex = 0;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        //每次Update,我们都对Frame增1  
        this.frameIndex++;
        // Real time is used here, so the time scale has no effect on the rate. For example, 30
        // frames over 0.5 s gives 60. The first sample spans the time since startup, because
        // lastFrameTime starts at 0.
        if (Time.realtimeSinceStartup >= this.lastFrameTime+this.updateInterval)
        {
            //如果发现当前时间减去上次计算之后的时间大于算法预设值的话，那么就进入计算过程。  
            float fpsValue = this.frameIndex / (Time.realtimeSinceStartup - this.lastFrameTime);//帧频的计算方式：帧数÷总时间 = 每秒帧数  
            curFPS = fpsValue;
            this.frameIndex = 0;
            this.lastFrameTime = Time.realtimeSinceStartup;

            // The index wraps before the write, so the seventh sample overwrites slot 0.
            fpsArrIndex = fpsArrIndex % CHECK_LEN;
            fpsArr[fpsArrIndex] = fpsValue;
            fpsArrIndex++;
        }
    }

    public float GetAverageFPS()
    {
        float result = 0;
        int count = 0;
        for (int i = 0; i < CHECK_LEN; i++)
        {
            result += fpsArr[i];
            if (fpsArr[i] > 0) count++;
        }
        // Only the slots filled so far count: after three samples of 60 this returns 60.
        return count > 0 ? result / count : 0;
    }
}
