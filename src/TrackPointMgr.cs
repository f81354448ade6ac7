/*
 * Holds a tree of red-dot nodes keyed by TrackPointType. RegistTrackPoint wraps a GameObject in a
 * TrackPoint and links it through AddTrackPoint. SetTrackPoint and ClearAllTrackPoint look up a
 * node and call its Show or Clear, which pass the change up to its parents. A parent must be
 * registered before its children, and a root is registered by passing its own type as the parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackPointMgr : SingletonMonoBehaviour<TrackPointMgr>
{
    public Dictionary<TrackPointType, TrackPoint> trackPointDic = new Dictionary<TrackPointType, TrackPoint>();

    //获取结点
    public TrackPoint RegistTrackPoint(GameObject trackPoint, TrackPointType trackPointTyp, TrackPointType parenttrackPointType)
    {
        TrackPoint trackPointInfo = new TrackPoint();

        trackPointInfo.redDot = trackPoint;
        trackPointInfo.trackPointType = trackPointTyp;

        // The node is returned even when AddTrackPoint rejects it, in which case it is neither in
        // the dictionary nor linked to a parent.
        AddTrackPoint(trackPointInfo, parenttrackPointType);

        return trackPointInfo;
    }

    //设置树形结点是否显示在节点上
    public void SetTrackPoint(TrackPointType trackPointType, bool isShow)
    {
        TrackPoint findTrackPoint = null;
        // Unknown types are skipped silently, whereas ClearAllTrackPoint logs a warning for them.
        if (trackPointDic.TryGetValue(trackPointType, out findTrackPoint))
        {
            findTrackPoint.Show(isShow);
        }
    }

    //清空结点数据
    public void ClearAllTrackPoint(TrackPointType trackPointType)
    {
        TrackPoint findTrackPoint = null;
        if (!trackPointDic.TryGetValue(trackPointType,out findTrackPoint))
        {
            Debug.LogWarning("找不到结点 类型："+ trackPointType);
            return;
        }
        findTrackPoint.Clear();
    }

    //增加树形结点(传父结点类型)
    public void AddTrackPoint(TrackPoint newTrackPoint, TrackPointType parentTrckPointType = TrackPointType.None)
    {
        //判断父结点是否合理
        if (parentTrckPointType == TrackPointType.None)
        {
            Debug.LogWarning("请指定 TrackPointType , 若作为根结点则指定和 newTrackPoint 一样的 TrackPointType");
            return;
        }
        if (newTrackPoint.trackPointType == parentTrckPointType)
        {
            //作为根结点
            if (!trackPointDic.ContainsKey(parentTrckPointType))
            {
                trackPointDic.Add(newTrackPoint.trackPointType, newTrackPoint);
            }
            else
            {
                Debug.LogError("结点已存在 创建失败 结点类型："+ parentTrckPointType);
            }
            return;
        }
        
        //非根节点
        TrackPoint parentTrackPoint = null;
        if (!trackPointDic.TryGetValue(parentTrckPointType,out parentTrackPoint))
        {
            Debug.LogError("找不到父结点 类型："+ parentTrckPointType);
            return;
        }

        //注册结点列表
        if (!trackPointDic.ContainsKey(newTrackPoint.trackPointType))
        {
            // If the type is already present, the dictionary keeps the earlier node, but the new
            // node is still linked under the parent below, so lookups by type reach only the first
            // one.
            trackPointDic.Add(newTrackPoint.trackPointType, newTrackPoint);
        }

        //更新父结点信息
        newTrackPoint.parent = parentTrackPoint;

        //更新子结点信息
        parentTrackPoint.child.Add(newTrackPoint);
    }
}
