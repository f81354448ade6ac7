using UnityEngine;
using System;

/// <summary>
/// 引导
/// </summary>
public class GuideTextData : ICSVData<GuideTextData>
{
    /// <summary>
    /// A failed table load is logged and not rethrown, so construction never fails.
    /// </summary>
    public GuideTextData()
    {
        try
        {
            InitData("GuideTextData");
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + e.StackTrace);
        }
    }

    /// <summary>
    /// 是否显示背景
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool GetIsShowBG(int id)
    {
        int isShowBG = GetPropertyToInt("IsShowBG", id);

        // Only the value 1 shows the background; anything else hides it.
        if (isShowBG != 1)//不显示
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取引导文本
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetGuideText(int id)
    {
        return GetProperty("GuideText", id);
    }

    /// <summary>
    /// 获取角色名字
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetRoleSprite(int id)
    {
        return GetProperty("RoleSprite", id);
    }

    /// <summary>
    /// 获取奖励道具ID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetAwardPropID(int id)
    {
        return GetPropertyToInt("AwardPropID", id);
    }

    /// <summary>
    /// 获取奖励道具数量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetAwardPropCount(int id)
    {
        return GetPropertyToInt("AwardPropCount", id);
    }

    /// <summary>
    /// 获取角色位置方向
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public RoleDir GetRoleDir(int id)
    {
        string stringValue = GetProperty("RoleDir", id);
        if (string.IsNullOrEmpty(stringValue))
        {
            return RoleDir.None;
        }
        // Blank cells give None; any other text must name a RoleDir member, or Enum.Parse throws.
        return (RoleDir)Enum.Parse(typeof(RoleDir), stringValue);
    }

    /// <summary>
    /// 是否有指引手指
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool HaveFinger(int id)
    {
        if (string.IsNullOrEmpty(GetProperty("FingerType", id)))
        {
            return false;
        }
        return true;
        
    }

    /// <summary>
    /// 获取点击类型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ClickType GetClickType(int id)
    {
        string v = GetProperty("ClickType", id);
        // There is no blank fallback here: every row used must fill ClickType with a valid member
        // name, or this throws.
        return (ClickType)Enum.Parse(typeof(ClickType), v);
    }

    /// <summary>
    /// 获取显示类型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ShowType GetShowType(int id)
    {
        string v = GetProperty("ShowType", id);
        if (string.IsNullOrEmpty(v))
        {
            return ShowType.None;
        }
        return (ShowType)Enum.Parse(typeof(ShowType), v);
    }

    /// <summary>
    /// 获取遮罩类型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public MaskType GetMaskType(int id)
    {
        string v = GetProperty("MaskType", id);
        if (string.IsNullOrEmpty(v))
        {
            return MaskType.None;
        }
        return (MaskType)Enum.Parse(typeof(MaskType), v);
    }

    /// <summary>
    /// 获取对话框方向
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public DialogDir GetDialogDir(int id)
    {
        string v = GetProperty("DialogDir", id);
        if (string.IsNullOrEmpty(v))
        {
            // A blank direction defaults to Mid, not None.
            return DialogDir.Mid;
        }
        return (DialogDir)Enum.Parse(typeof(DialogDir), v);
    }

    /// <summary>
    /// 是否可以显示
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool HaveShowType(int id)
    {
        // Checks the raw cell, so it is false exactly where GetShowType falls back to None for a
        // blank value.
        return !string.IsNullOrEmpty(GetProperty("ShowType", id));
    }

    /// <summary>
    /// 获取事件
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetEvent(int id)
    {
        return GetProperty("Event", id);
    }

    /// <summary>
    /// 获取点击内容
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetClickAction(int id)
    {
        return GetProperty("ClickAction", id);
    }

    /// <summary>
    /// 获取下个ID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetNextID(int id)
    {
        return GetPropertyToInt("NextID", id);
    }

    /// <summary>
    /// 获取SeriesId 如：101 指示101是 第一序列，也是每个序列的标识符
    /// </summary>
    /// <param name="guideId"></param>
    /// <returns></returns>
    public int GetSeriesId(int guideId)
    {
        // Integer division drops the step digits: 101 and 103 give series 1, and 1203 gives 12.
        return guideId / 100;
    }

    /// <summary>
    /// 判断是否是引导的最后一位
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool LastIdOfSeries(int id)
    {
        // Relies on consecutive ids within a series. 103 counts as last when no row 104 exists, so
        // a gap ends the series early.
        return !idList.Contains((id + 1).ToString());
    }

    /// <summary>
    /// 获取当前序列引导结束类型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public FinishType GetFinishType(int id)
    {
        string str = GetProperty("FinishType", id);
        // FinishType must be filled with a member name; a blank or unknown value throws.
        return (FinishType)Enum.Parse(typeof(FinishType), str);
    }

    public GuideInfo GetGuideInfo(int id, RectTransform trans)
    {
        // Builds the info directly, without checking that id exists in the table.
        return new GuideInfo(id, trans);
    }
}
