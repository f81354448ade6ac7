/*
 * Resets the lucky wheel's used-spin count up to twice a day. Start waits 1.5 s and then loads
 * today's reset count. Update compares the hour since midnight with that count. When one of its
 * branches matches, it lowers the count, stores it under the key Days + ResetLotteryCountKey, and
 * deletes the UseLotteryCount key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class RecordTimeResetlotteryCtrl : MonoBehaviour {
    DateTime todayTime;
    DateTime nowTime;
	int hours;
	int resetCount;
	TimeSpan span;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1.5f);
        if (!BuildSetting.Instance.showRedGift)
        {
            yield break;
        }
		// The count stays 0 until this runs, so no reset branch can fire during the first 1.5 s.
		resetCount = GlobalVariableInfor.GetResetLotteryCountOfTodays();
		
    }


    void Update () {

        // Update returns early only when the feature is off and isGetResetCount is false. In every
        // other case it runs every frame.
        if (!BuildSetting.Instance.showRedGift && GlobalVariableInfor.isGetResetCount == false)
        {
            return;
        }
        

        todayTime = System.DateTime.Today;

        nowTime = System.DateTime.Now;
        span = nowTime - todayTime;
        // Whole hours since midnight, e.g. 13:30 gives 13.
        hours = span.Hours;
		
		// Example: a count of 2 at 09:00 takes the last branch and becomes 1. At 12:00 the middle
		// branch takes it to 0. A count of 2 first seen after noon drops to 0 in one step.
		if(hours >= 12 && resetCount >= 2)
		{
            resetCount -= 2;
            resetCount = resetCount <= 0 ? 0 : resetCount;
            PlayerPrefs.SetInt(GlobalVariableInfor.Days+ GlobalVariableInfor.ResetLotteryCountKey, resetCount);
			PlayerPrefs.DeleteKey(GlobalVariableInfor.UseLotteryCount);
            Debug.LogError("过了12点重置转盘次数2");
        }
		else if(hours >= 12 && resetCount >= 1)
		{
            resetCount--;
            resetCount = resetCount <= 0 ? 0 : resetCount;
            PlayerPrefs.SetInt(GlobalVariableInfor.Days + GlobalVariableInfor.ResetLotteryCountKey, resetCount);
			PlayerPrefs.DeleteKey(GlobalVariableInfor.UseLotteryCount);
            Debug.LogError("过了12点重置转盘次数1");
        }
		else if(hours >= 0 && resetCount >= 2)
		{
            resetCount--;
            resetCount = resetCount <= 0 ? 0 : resetCount;
            PlayerPrefs.SetInt(GlobalVariableInfor.Days + GlobalVariableInfor.ResetLotteryCountKey, resetCount);
			PlayerPrefs.DeleteKey(GlobalVariableInfor.UseLotteryCount);
            Debug.LogError("过了0点重置转盘次数");
        }
		
	}
}
