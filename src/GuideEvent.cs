using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs guide step actions. Methods are named by the step they serve, e.g. ClickAction202 ends the
/// pause that EventAction201 starts.
/// </summary>
public class GuideEvent : MonoSingletonBase<GuideEvent>
{

    public override void Init()
    {
        gameObject.name = "GuideEvent";
    }


    private Dictionary<int, GuideInfo> guideInfoDict = new Dictionary<int, GuideInfo>();
    /// <summary>
    /// A repeated id is logged and ignored, so the first registered entry stays. The object and its
    /// parent are named only in the log.
    /// </summary>
    public void AddGuideInfoDict(int id, GuideInfo guideInfo, Transform trans)
    {
        if (guideInfoDict.ContainsKey(id))
        {
            Debug.LogError(string.Format("{0}的guideID-{1}重复,物体位于{2}", trans.name, id, trans.parent.name));
            return;
        }
        guideInfoDict.Add(id, guideInfo);
    }

    /// <summary>
    /// 获取引导信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GuideInfo GetGuideInfo(int id)
    {
        // Never returns null: id 0 and unregistered ids both give a GuideInfo with no target
        // transform.
        if (id == 0)
        {
            return new GuideInfo(id, null);
        }
        if (guideInfoDict.ContainsKey(id))
        {
            return guideInfoDict[id];
        }
        return new GuideInfo(id, null);
    }

    /// <summary>
    /// 判读是否有当前引导信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsHaveGuideInfo(int id)
    {
        return guideInfoDict.ContainsKey(id);
    }



    #region 方法


    /// <summary>
    /// 检测是否引导
    /// </summary>
    /// <param name="guideId"></param>
    /// <param name="condition"></param>
    /// <param name="action"></param>
    public void CheckGuide(int guideId, bool condition = true, Action action = null)
    {
        // Shows the guide only if condition is true and its series is unfinished. The series is
        // guideId / 100, so 501 is series 5. action runs only then, after the guide is shown.
        if (SingletonBase<PlayerData>.Instance.IsFinishSeriesGuide(SingletonBase<GuideTextData>.Instance.GetSeriesId(guideId)) == false && condition)
        {
            GuidePanel.Instance.ShowGuideById(guideId);
            if (action != null)
            {
                action();
            }
        }
    }


    /// <summary>
    /// 跳转到游戏玩法界面
    /// </summary>
    public void ClickAction101()
    {
        MainMenuPanel.Instance.OnStart();
        UIMgr.HidePanel(PanelType.GuidePanel);
    }

    /// <summary>
    /// 暂停当前游戏
    /// </summary>
    public void EventAction201()
    {
        // Pauses play, shows the arrow and freezes every dinosaur; ClickAction202 reverses each of
        // these.
        GameMgr.Instance.gameState = GameState.Pause;
        GuidePanel.Instance.SetArrowState(true);

        foreach (var dinosaur in GameMgr.Instance.dinosourList)
        {
            dinosaur.dinosaurMove.SetFreeze(true);
        }
    }

    /// <summary>
    /// 暂停界面点击返回
    /// </summary>
    public void ClickAction202()
    {
        GuidePanel.Instance.SetArrowState(false);

        UIMgr.HidePanel(PanelType.GuidePanel);
        GameMgr.Instance.gameState = GameState.Playing;
        PlanetObjMgr.Instance.DelayRefreshPropItem(); //暂停引导到310时 二次刷新 道具

        foreach (var dinosaur in GameMgr.Instance.dinosourList)
        {
            dinosaur.dinosaurMove.SetFreeze(false);
        }
    }

    /// <summary>
    /// 添加道具
    /// </summary>
    public void EventAction301()
    {
        // Same pause as EventAction201 but without the arrow; UseProp resumes play.
        GameMgr.Instance.gameState = GameState.Pause;

        foreach (var dinosaur in GameMgr.Instance.dinosourList)
        {
            dinosaur.dinosaurMove.SetFreeze(true);
        }
    }



    /// <summary>
    /// 使用道具
    /// </summary>
    public void UseProp()
    {
        // Opens the prop selection before hiding the guide panel, then resumes play and unfreezes
        // the dinosaurs.
        GameUIPanel.Instance.UsePropClick();//显示道具使用选择界面
        UIMgr.HidePanel(PanelType.GuidePanel);

        GameMgr.Instance.gameState = GameState.Playing;
        foreach (var dinosaur in GameMgr.Instance.dinosourList)
        {
            dinosaur.dinosaurMove.SetFreeze(false);
        }
    }

    /// <summary>
    /// 道具界面关闭按钮
    /// </summary>
    public void ClickAction403()
    {
        UIMgr.HidePanel(PanelType.GuidePanel);
    }



    /// <summary>
    /// 升级速度界面
    /// </summary>
    public void ClickAction502()
    {
        MainMenuPanel.Instance.GuideUpgradeStrengthByIndex(0);
    }

    /// <summary>
    /// 升级抗热界面
    /// </summary>
    public void ClickAction503()
    {
        MainMenuPanel.Instance.GuideUpgradeStrengthByIndex(1);
    }

    /// <summary>
    /// 升级抗冷界面
    /// </summary>
    public void ClickAction504()
    {
        MainMenuPanel.Instance.GuideUpgradeStrengthByIndex(2);
    }

    /// <summary>
    /// 刷新能力引导
    /// </summary>
    public void ClickAction505()
    {
        UIMgr.HidePanel(PanelType.GuidePanel);
        MainMenuPanel.Instance.RefreshStrength();
    }

    /// <summary>
    /// 任务引导
    /// </summary>
    public void ClickAction601()
    {
        UIMgr.ShowPanel(PanelType.MissionPanel, null);
    }

    /// <summary>
    /// 关闭任务界面
    /// </summary>
    public void ClickAction603()
    {
        UIMgr.HidePanel(PanelType.GuidePanel);
    }



    #endregion
}
