using UnityEngine;

/// <summary>
/// 游戏数据计算工具
/// </summary>
public class DataProperyTool
{
    /// <summary>
    /// 根据恐龙属性获取对应的摄像机位置
    /// </summary>
    public static Vector3 GetCameraDistance(float dinasourHeight, float scale)
    {
        // 计算 Y 轴 和 Z 轴的位置， 经由输出计算出公式 Y = 7*body(1+(scale-1)*0.175) Z=-0.47114 * Y

        float posY = dinasourHeight * 7 * (1 + (scale - 1) * 0.175f);
        float posX = 0;
        // Z is tied to Y so the camera keeps the same angle as it rises. Example: height 1, scale
        // 3 gives Y = 7 * 1.35 = 9.45 and Z ≈ -4.45; scale 1 gives Y = 7.
        float posZ = posY * -0.47114f;

        return new Vector3(posX, posY, posZ);
    }

    /// <summary>
    /// 每消除250个障碍物额外收益：结算金币时额外+0.1倍率
    /// </summary>
    public static float GetDestoryAddCoin(int destoryCount)
    {
        // Thresholds are checked from the highest down, so the first match wins. The bonus caps at
        // 0.5 from 1250 up, and anything below 250, including negatives, gives 0. The leading
        // zeros in 0500 and 0250 are plain decimal in C#.
        if (destoryCount >= 1250)
            return 0.5f;
        else if (destoryCount >= 1000)
            return 0.4f;
        else if (destoryCount >= 750)
            return 0.3f;
        else if (destoryCount >= 0500)
            return 0.2f;
        else if (destoryCount >= 0250)
            return 0.1f;

        return 0;
    }

    /// <summary>
    /// 获取恐龙类型
    /// Normal = 0, // 普通道具
    /// Star = 1, // 五星道具
    /// Honor = 2, // 高级道具
    /// 传1~10：代表普通恐龙 传11星～15：代表五星恐龙 传XX1~XX5：代表高级恐龙
    /// </summary>
    public static int GetDinasourType(int dinasourId)
    {
        // Integer division truncates: 7 gives 0, 13 gives 1, 25 gives 2.
        return dinasourId / 10;
    }

    #region NPC 难度计算
    /* NPC 计算公式
     * 难度一：障碍物个数=Scale*8，减速障碍物=二级及以下15个，打击障碍物=二级及以下15 个，加速障碍物=二级及以下15个
     * 难度二：障碍物个数=Scale*10，减速障碍物=三级及以下13个，打击障碍物=三级及以下13个，加速障碍物=三级及以上13个
     * 难度三：障碍物个数=Scale*10，减速障碍物=四级及以下15个，打击障碍物=四级及以下12个，加速障碍物=四级及以上8个         
     * 
     * 玩家：Scale ＝1～3 难度一 难度对照：0，2，5
     * 玩家：Scale＝4～7 难度二  难度对照：2，2，3
     * 玩家：Scale＝8～15 难度二  难度对照：3，2，2
     * 玩家：Scale＝16～24 难度三  难度对照：4，3，0
     * 玩家：Scale＝25～32 难度三  难度对照：6，1，0
    */
    /// <summary>
    /// [ 难度一数量，难度二数量，难度三数量 ]
    /// </summary>
    public static int[] GetNPCDifficulty(int scoreScale)
    {
        // Ranges are inclusive at both ends, and each call returns a new array.
        if (scoreScale >= 1 && scoreScale <= 3)        // 难度一 难度对照：0，2，5
            return new int[] { 0, 2, 5 };
        else if (scoreScale >= 4 && scoreScale <= 7)   // 难度二  难度对照：2，2，3
            return new int[] { 2, 2, 3 };
        else if (scoreScale >= 8 && scoreScale <= 15)  // 难度二  难度对照：3，2，2
            return new int[] { 3, 2, 2 };
        else if (scoreScale >= 16 && scoreScale <= 24) // 难度三  难度对照：4，3，0
            return new int[] { 4, 3, 0 };
        else if (scoreScale >= 25 && scoreScale <= 32) // 难度三  难度对照：6，1，0
            return new int[] { 6, 1, 0 };

        // Any scale outside 1..32, such as 0, a negative value or 33, gets this fallback.
        return new int[] { 2, 3, 2 };
    }

    /// <summary>
    /// 上传玩家初始化对象时所获取的 playerScoreScale 并根据 NPC类型(简单 一般 困难) 计算 npcScoreScale
    /// </summary>
    public static float GetNPCScoreScale(int playerScoreScale, NPCDifficultyType npcType)
    {
        float npcScoreScale = 1;
        switch (npcType)
        {
            case NPCDifficultyType.Easy:
                npcScoreScale = (playerScoreScale - 4);
                break;
            case NPCDifficultyType.Middle:
                npcScoreScale = (playerScoreScale - 3);
                break;
            case NPCDifficultyType.Difficulty:
                npcScoreScale = (playerScoreScale - 2);
                break;
        }

        // The lower bound is clamped to 1. Example: player 3 on Middle gives 0, which becomes 1.
        npcScoreScale = npcScoreScale < 1 ? 1 : npcScoreScale;
        // The float Random.Range includes both ends, and Floor makes the player's own scale
        // possible only on an exact max. Example: player 6 on Easy yields 2..6, mostly 2..5. An
        // npcType with no case keeps the 1.
        return Mathf.Floor(Random.Range(npcScoreScale, playerScoreScale));
    }

    /// <summary>
    /// 获取 NPC 的最大恐龙等级
    /// </summary>
    public static int GetMaxNPCDinosourLevel(int playerLvl, int npcMaxLevel,
        NPCDifficultyType npcType)
    {
        return npcMaxLevel;
    }
    #endregion

    #region NPC难度计算
    /// <summary>
    /// 获取 NPC 的基本难度系数
    /// </summary>
    public static float GetBaseScoreScale(NPCDifficultyType npcType)
    {
        // 记录玩家的连胜数或连败次数
        PlayerInfoParam playerParam = SingletonBase<PlayerData>.Instance.playerData.playerInfo;
        int winNum = playerParam.continueWin;
        // The first win or loss of a streak adds nothing, so streaks of 0 and 1 both count as 0.
        winNum = (winNum - 1) < 0 ? 0 : winNum - 1;
        int failNum = playerParam.continueFail;
        failNum = (failNum - 1) < 0 ? 0 : failNum - 1;

        // 根据 NPC 难度计算匹配难度
        switch (npcType)
        {
            // 简单
            case NPCDifficultyType.Easy:                        //0.7 ＝ 初始值
                // The result is not clamped. Easy with continueWin 3 gives 0.9, and with
                // continueFail 9 gives 0.7 - 0.8 = -0.1.
                return 0.7f + (winNum) * 0.1f - (failNum) * 0.1f;
            // 一般
            case NPCDifficultyType.Middle:                      //0.85 ＝ 初始值
                return 0.85f + (winNum) * 0.15f - (failNum) * 0.15f;
            // 困难
            case NPCDifficultyType.Difficulty:                  //1.05 ＝ 初始值
                return 1.05f + (winNum) * 0.15f - (failNum) * 0.15f;
            default:
                return 1;
        }
    }
    #endregion
}
