/*
 * Keeps the player's daily missions. Once per local calendar day it picks ShowMissionCount
 * distinct ids from the mission table and resets progress for every mission in the table.
 * CheckMission adds to, or raises, the progress of shown missions of a given type, marks them
 * finished at their target and refreshes the menu red dot. RefreshItem swaps one shown mission for
 * a random id not currently shown. CheckMissionFinish tells the menu whether a finished reward is
 * waiting. All state lives in the PlayerData mission data, and ids run from 1 to the table's row
 * count.
 */
using System;
using System.Collections.Generic;

public class MissionMgr : MonoSingletonBase<MissionMgr>
{
    public const int ShowMissionCount = 3;//目前每次只显示3个

    public override void Init()
    {
        RefreshMission();
    }

    /// <summary>
    /// 服务器时间和本地时间无法统一
    /// 这里使用本机时间来刷新任务
    /// </summary>
    public void RefreshMission()
    {
        var missionData = SingletonBase<PlayerData>.Instance.GetMissionData();
        bool isNeedRefresh = false;
        // Days are compared on the local clock, so changing the device date can trigger or hold
        // back a refresh.
        if (!Util.IsSameDay(Util.TimeStamp2DateTime(missionData.lastRefreshTS), DateTime.Now))
        {
            isNeedRefresh = true;
        }

        if (!isNeedRefresh) return;

        int missionCount = SingletonBase<MissionData>.Instance.GetDataRow();

        //1.从备选任务中随机3个
        List<int> tmpMissionIdList = new List<int>();
        for (int i = 1; i <= missionCount; i++)
        {
            tmpMissionIdList.Add(i);
        }

        List<int> curMissionList = new List<int>();
        for (int i = 0; i < ShowMissionCount; i++)
        {
            // Random.Range excludes its upper bound, and removing each pick keeps the ids
            // distinct, which needs at least ShowMissionCount rows.
            int index = UnityEngine.Random.Range(0, tmpMissionIdList.Count);
            int choiceId = tmpMissionIdList[index];
            curMissionList.Add(choiceId);
            tmpMissionIdList.RemoveAt(index);
        }

        int refreshTS = Util.DateTime2TimeStamp(DateTime.Now);
        // The same timestamp serves as the day marker and as the refresh time of every reset
        // entry.
        missionData.lastRefreshTS = refreshTS;
        missionData.curMissionIdList = curMissionList;

        //2.所有任务进度初始化
        missionData.misisonList.Clear();
        for (int i = 1; i <= missionCount; i++)
        {
            MissionItemInfoParam tmpInfo = new MissionItemInfoParam();
            tmpInfo.id = i;
            tmpInfo.count = 0;
            tmpInfo.missionType = SingletonBase<MissionData>.Instance.GetMissionType(i);
            tmpInfo.refreshTS = refreshTS;
            tmpInfo.isGetReward = false;
            tmpInfo.getRewardTS = 0;
            tmpInfo.isFinish = false;
            tmpInfo.targetCount = SingletonBase<MissionData>.Instance.GetTargetCount(i);
            missionData.misisonList.Add(tmpInfo);
        }
    }

    /// <summary>
    /// 任务完成时，刷新之前的任务ID，重新分配一个未存在的ID
    /// </summary>
    /// <param name="curMissionId"></param>
    public void RefreshItem(int curMissionId)
    {
        var missionData = SingletonBase<PlayerData>.Instance.GetMissionData();

        int missionCount = SingletonBase<MissionData>.Instance.GetDataRow();

        //1.从备选任务中取1个，不和已有3个重复
        List<int> tmpMissionIdList = new List<int>();
        for (int i = 1; i <= missionCount; i++)
        {
            // Candidates leave out the outgoing id and every shown id, so at least
            // ShowMissionCount + 1 rows are needed.
            if (i != curMissionId && missionData.curMissionIdList.IndexOf(i) < 0)
            {
                tmpMissionIdList.Add(i);
            }
        }

        int index = UnityEngine.Random.Range(0, tmpMissionIdList.Count);
        int refreshId = tmpMissionIdList[index];

        //2.再初始化一遍
        var tmpInfo = SingletonBase<PlayerData>.Instance.GetMissionItemInfo(curMissionId);
        // The reset applies to the outgoing id's entry, and the incoming id keeps whatever
        // progress its own entry already holds.
        ResetMissionItemInfo(tmpInfo);

        int refreshIndex = missionData.curMissionIdList.IndexOf(curMissionId);
        // Writing into the same slot keeps the shown order, so the new mission takes the old one's
        // place.
        missionData.curMissionIdList[refreshIndex] = refreshId; //相等于做了ID之间的替换
    }

    /// <summary>
    /// 检测任务
    /// </summary>
    /// <param name="missionType"></param>
    public void CheckMission(MissionType missionType, int count = 1, bool isAdd = true)
    {
        var missionData = SingletonBase<PlayerData>.Instance.GetMissionData();
        for (int i = 0; i < missionData.misisonList.Count; i++)
        {
            var missionItemInfo = missionData.misisonList[i];
            var missionId = missionItemInfo.id;
            // Only shown missions of the requested type advance.
            if (missionData.curMissionIdList.IndexOf(missionId) < 0) continue;
            if (missionItemInfo.missionType != missionType) continue;

            // With isAdd, count is added (2 + 1 = 3); otherwise it acts as a best value that only
            // raises progress, so reporting 5 after 7 leaves 7.
            if (isAdd)
            {
                missionItemInfo.count += count;
            }
            else
            {
                if (count > missionItemInfo.count)
                {
                    missionItemInfo.count = count;
                }
            }


            // A finished mission keeps passing this test, so each later report refreshes the red
            // dot again.
            if (missionItemInfo.count >= missionItemInfo.targetCount)
            {
                missionItemInfo.isFinish = true;
                RefreshFinishUI();
            }

        }
    }

    /// <summary>
    /// 刷新可完成状态
    /// </summary>
    void RefreshFinishUI()
    {
        MainMenuPanel.Instance.RefreshMissionRedDot();
    }

    /// <summary>
    /// 菜单界面检测任务是否完成
    /// </summary>
    /// <returns></returns>
    public bool CheckMissionFinish()
    {
        var missionData = SingletonBase<PlayerData>.Instance.GetMissionData();
        for (int i = 0; i < missionData.curMissionIdList.Count; i++)
        {
            var missionId = missionData.curMissionIdList[i];
            var missionItemInfo = SingletonBase<PlayerData>.Instance.GetMissionItemInfo(missionId);
            // A mission counts only while it is finished and its reward has not been taken.
            if (missionItemInfo.isFinish == true && missionItemInfo.isGetReward == false)
            {
                return true;
            }
        }

        return false;
    }

    private void ResetMissionItemInfo(MissionItemInfoParam info)
    {
        info.count = 0;
        // The entry's refresh time becomes the current local time.
        info.refreshTS = Util.DateTime2TimeStamp(DateTime.Now);
        info.isGetReward = false;
        info.getRewardTS = 0;
        info.isFinish = false;
    }
}
