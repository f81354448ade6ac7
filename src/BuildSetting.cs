/// <summary>
/// Description  : 构建项目时的设置
/// </summary>
using System;
using UnityEngine;

/// <summary>
/// Inspector-edited asset. Code reads its fields through Instance rather than through a scene
/// object.
/// </summary>
public class BuildSetting : ScriptableObject
{
    /// <summary>
    /// Cached after the first successful load, so later edits must go through this same instance.
    /// </summary>
    private static BuildSetting _instance;
    [Header("是否显示广告")]
    public bool adEnable = true;
    [Header("渠道广告方案")]
    public AdChannelsType adChannel = AdChannelsType.VIVO;
    [Header("是否显示广告图标")]
    public bool IsShowAdIcon = true;
    [Header("游戏的语言")]
    public LanguageType languageType;
    [Header("内购")]
    public bool payEnable;
    [Header("显示出版单位、著作权人")]
    public bool showCompanyInfo;
    [Header("金币礼包(主界面) 金币数量")]
    public int coinGiftCount = 500;
    [Header("金币奖励(新恐龙界面) 金币数量")]
    public int coinRewardCount = 500;
    [Header("原本吸收金币范围")]
    public float coinRange = 10;
    [Header("广告加金币范围，广告后吸收金币范围")]
    public float coinAdRange = 30;
    [Header("广告加攻击，攻击加成百分比")]
    public float adAddAttackPercent = 0.2f;
    [Header("广告加加速成长，攻击加成百分比")]
    public float adAccelerateMulti = 0.2f;
    [Header("困难NPC恐龙检测范围")]
    public float surroundCheckRadius_diffculty=7;
    [Header("中等NPC恐龙检测范围")]
    public float surroundCheckRadius_middle = 7;

    [Header("恐龙攻击分数增加减少百分比")]
    public float attackScorePercent=0.15f;
    [Header("恐龙攻击力度")]
    public float attackForce= 400f;
    [Header("恐龙位置标签显示距离")]
    public float posLabelDis = 500f;

    [Header("广告默认通过开关，评测用")]
    public bool adDefaultEnable;
    [Header("显示Toast")]
    public bool isUnityShowToast = false;
    [Header("金币礼包每天限制次数")]
    public int coinGiftDailyLimit = 5;
    [Header("试用恐龙每天限制次数")]
    public int tryDinosaurDailyLimit = 2;
    [Header("双倍金币的持续时间")]
    public float doubleCoinTime = 15;
    [Header("超休闲游戏oppo按钮")]
    public bool showMoreGame;
    [Header("网赚版相关游戏按钮")]
    public bool showRedGift;
    [Header("免费评测裸包")]
    [HideInInspector()]
    public bool isFree;
    [Header("加速道具，速度加成百分比")]
    public float speedupPercent = 0.7f;
 
    /// <summary>
    /// Space only adds a 30-pixel gap in the inspector above the duration fields. It has no effect
    /// at runtime.
    /// </summary>
    [Space(30)]
    public float shieldDuration = 3f;
    public float speedupDuration = 3f;
    public float electricityNetDuration = 3f;
    public float electricShockDuration = 3f;
    public float electricAttackPercent = 0.05f;
    public float bombAttackPercent = 0.05f;
    public float missileAttackPercent = 0.05f;
    public PropType testPropType= PropType.None;

    [Header("是否解锁所有恐龙")]
    public bool IsUnDinosaur;

    [Header("每N次广告，弹一次广告")]
    public int playerAdInterval = 8;
    [Header("玩家累积N局没有播放过广告，弹一次广告")]
    public int playGameEndAd = 8;
    [Header("强化系统广告刷新次数")]
    public int MaxStrengthAdCount = 8;
    [Header("弹试用提醒的对局数")]
    public int trialRoundCount = 2;
    [Header("恐龙大解锁数量")]
    public int areaUnLockCount = 7;
    [Header("取消广告领取按钮延迟时间")]
    public float ShowGetBtnDelayTime = 2f;
    [Header("恐龙区域看广告解锁次数")]
    public int DinosaurAreaUnlockADCount = 7;

    public static BuildSetting Instance
    {
        get
        {
            if (_instance == null)
            {
                // Resources.Load needs the asset at Config/BuildSetting under a Resources folder.
                // If it is missing, null is returned and the next access tries again.
                _instance = Resources.Load<BuildSetting>("Config/BuildSetting");
            }
            return _instance;
        }
    }
    public System.Action<bool> IsShowCopyrightEvent;
    /// <summary>
    /// Pushes the current showCompanyInfo to subscribers. Changing the field alone notifies no one,
    /// so call this after setting it.
    /// </summary>
    public void ChangeEvent()
    {
        IsShowCopyrightEvent?.Invoke(showCompanyInfo);
    }
}
