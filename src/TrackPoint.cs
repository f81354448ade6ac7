using System.Collections.Generic;
using UnityEngine;

public class TrackPoint
{
    public GameObject redDot;
    public TrackPoint parent;
    public List<TrackPoint> child = new List<TrackPoint>();//子结点
    public TrackPointType trackPointType;//结点类型
    public int showNum;//被显示的次数

    public int GetShowNum()
    {
        return showNum;
    }

    /// <summary>
    /// 选择是否显示
    /// </summary>
    /// <param name="isShow"></param>
    public void Show(bool isShow)
    {
        //设置显示次数
        showNum = isShow ? 1 : 0;
        // A node counts as shown if its own flag is set or any child's count is above 0. The loop
        // stops at the first shown child.
        for (int i = 0; i < child.Count; i++)
        {
            if (showNum > 0)//表示该结点已经显示，退出
            {
                break;
            }
            showNum = child[i].GetShowNum();
        }
        
        redDot.SetActive(showNum>0);

        //通知父结点
        if (parent != null)
        {
            // Propagates up to the root. Show(false) on a node with a shown child leaves it on.
            parent.Show(showNum>0);
        }
    }

    /// <summary>
    /// 取消显示
    /// </summary>
    public void Clear()
    {
        // Clears this node and all below it, then has the parent recount its shown children.
        showNum = 0;
        redDot.SetActive(false);

        for (int i = 0; i < child.Count; i++)
        {
            child[i].Clear();
        }
        if (parent != null)
        {
            parent.Show(false);
        }
    }
}
