using PathologicalGames;
using UnityEngine;

/// <summary>
/// The player's dinosaur: steered by DirectionInput, with the upgrade bonuses on attack, growth
/// and coin range, the HUD bound to its score and coins during a round, and the world (camera,
/// planet bend) following its level.
/// </summary>
public class CharacterMgr : DinosaurControllerBase
{
    public static CharacterMgr Instance;

    //强化类型id: 1攻击 2成长 3金币吸附范围
    public const int AttackIntensifyId = 1;
    public const int GrowIntensifyId = 2;
    public const int CoinRangeIntensifyId = 3;

    private SpawnPool psPool;
    private Transform doubleRangeCoinEff; //广告加大吸金范围的特效

    private void Awake()
    {
        Instance = this;
    }

    public override void Init(int dinosourId)
    {
        isNpc = false;
        base.Init(dinosourId);
        psPool = PoolManager.Pools["GamePSPool"];
        ScoreScale = SingletonBase<PlayerData>.Instance.playerData.playerInfo.scoreScale;
        RefreshIntensify();
    }

    /// <summary>
    /// The multipliers of the upgrade levels; during the ad trial of upgrades each one counts at
    /// its max level.
    /// </summary>
    private void RefreshIntensify()
    {
        attackMulti = GetIntensifyMulti(AttackIntensifyId);
        growMulti = GetIntensifyMulti(GrowIntensifyId);
        coinRangeMulti = GetIntensifyMulti(CoinRangeIntensifyId);
    }

    private float GetIntensifyMulti(int typeId)
    {
        int lvl = SingletonBase<PlayerData>.Instance.GetIntensifyLvl(typeId);
        if (SingletonBase<PlayerData>.Instance.playerData.playerInfo.adTryStrengthen)
        {
            lvl = SingletonBase<IntensifyData>.Instance.GetMaxLv(typeId);
        }
        int coin;
        float property;
        SingletonBase<IntensifyPropertyData>.Instance.GetCoinAndProperty(typeId, lvl, out coin, out property);
        return property;
    }

    /// <summary>
    /// Upgrades bought or tried in the menu count from the round's start; the new round starts
    /// going straight ahead.
    /// </summary>
    public override void StartMove()
    {
        RefreshIntensify();
        dinosaurMove.SetLevel(dinosaurMove.level);
        DirectionInput.Instance.direction = Vector3.zero;
        base.StartMove();
        CheckDoubleRangeCoinEff();
        TopInfoPanel.Instance.BindAction();
    }

    public override void StopMove()
    {
        base.StopMove();
        HideDoubleRangeCoinEff();
        TopInfoPanel.Instance.UnbindAction();
    }

    public override void UpdateFrame()
    {
        Vector3 inputDir = DirectionInput.Instance.direction;
        if (inputDir != Vector3.zero)
        {
            direction = inputDir;
            dinosaurMove.SetMoveDirection(direction);
        }
        base.UpdateFrame();
    }

    protected override void DinasourLevelChange(int level)
    {
        base.DinasourLevelChange(level);
        if (GameMgr.Instance.gameState == GameState.Playing)
        {
            Debug.Log("恐龙等级:" + level);
        }
        GameMgr.Instance.SetEnvByDinasourLevel(level);
    }

    /// <summary>
    /// Shows the effect of the ad's wider coin range while that bonus is on.
    /// </summary>
    public void CheckDoubleRangeCoinEff()
    {
        if (!GameMgr.Instance.isDoubleRangeCoinRadius || doubleRangeCoinEff != null)
        {
            return;
        }
        doubleRangeCoinEff = psPool.Spawn("DoubleRangeCoinEff");
        doubleRangeCoinEff.SetParent(transform);
        doubleRangeCoinEff.localPosition = Vector3.zero;
        doubleRangeCoinEff.gameObject.SetActive(true);
    }

    /// <summary>
    /// The effect goes back to the pool, so it survives this model being destroyed.
    /// </summary>
    public void HideDoubleRangeCoinEff()
    {
        if (doubleRangeCoinEff == null)
        {
            return;
        }
        doubleRangeCoinEff.SetParent(psPool.transform);
        psPool.Despawn(doubleRangeCoinEff);
        doubleRangeCoinEff = null;
    }
}
