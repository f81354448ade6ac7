using System;
using UnityEngine;

/// <summary>
/// A breakable object on the planet. Its hp, score, coins, effect, sound and reborn time come from
/// the PlanetObjData row named by id. Small ones break on contact (DinosaurMove), big ones take
/// attack hits until hp runs out; then it hides and comes back after RebornTime.
/// </summary>
public class PlanetObjBase : MonoBehaviour
{
    public int id; //PlanetObjData的id
    public int curHp;
    public int hitTimes;
    public bool isInit;
    protected DinosaurMove curAttacker;

    public Transform jellyEffect; //有形变组件
    public float jellyScale = 0.8f; //被击中时压扁的比例
    private float jellyTime;
    static float JellyDuration = 0.3f;

    private long rebornTimer;

    /// <summary>
    /// Called again and again by the dinosaurs' surround check; only the first call reads the data.
    /// </summary>
    public virtual void Init()
    {
        if (isInit) return;
        isInit = true;
        SetData();
    }

    public void SetData()
    {
        curHp = SingletonBase<PlanetObjData>.Instance.GetMaxHp(id);
        hitTimes = 0;
    }

    /// <summary>
    /// One attack hit: hp falls by the attacker's attack, the body wobbles, and at zero it breaks.
    /// </summary>
    public virtual void BeHit(Vector3 direction, DinosaurMove atker)
    {
        // A hidden object waits for its reborn and cannot be hit.
        if (!gameObject.activeSelf)
        {
            return;
        }
        Init();
        curAttacker = atker;
        curHp -= atker.attack;
        hitTimes++;
        jellyTime = JellyDuration;

        if (curHp <= 0)
        {
            BeDestory(atker);
            return;
        }

        if (!atker.dinosourController.isNpc)
        {
            PlanetObjMgr.Instance.PlayIntervalSound(SoundName.Attack_House);
        }
    }

    /// <summary>
    /// A prop blast (bomb, missile) hits with the prop's attack; the prop's owner gets the object.
    /// </summary>
    public void BeHitByProp(PropBase prop)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        Init();
        curHp -= prop.attack;
        hitTimes++;
        if (curHp <= 0)
        {
            BeDestory(prop.selfDinosaur.dinosaurMove);
        }
    }

    /// <summary>
    /// 被摧毁: score and DestroyCount to the attacker; for the player also the coins, the sound and
    /// the floating score.
    /// </summary>
    public virtual void BeDestory(DinosaurMove atker)
    {
        Init();
        gameObject.SetActive(false);
        curAttacker = null;
        atker.RemoveAttackObject(this);

        DinosaurControllerBase dinosaurCtrl = atker.dinosourController;
        int addScore = dinosaurCtrl.AddScore(SingletonBase<PlanetObjData>.Instance.GetScoreCount(id));
        dinosaurCtrl.DestroyCount++;

        Vector3 pos = transform.position;
        if (!dinosaurCtrl.isNpc)
        {
            int coinCount = SingletonBase<PlanetObjData>.Instance.GetCoinCount(id);
            if (coinCount > 0)
            {
                MonoSingletonBase<DropManager>.Instance.DropCoin(pos, coinCount);
            }

            string soundName = SingletonBase<PlanetObjData>.Instance.GetSoundName(id);
            if (!string.IsNullOrEmpty(soundName))
            {
                PlanetObjMgr.Instance.PlayIntervalSound((SoundName)Enum.Parse(typeof(SoundName), soundName));
            }
            TopInfoPanel.Instance.PlayCoinAddEffect(addScore);
        }

        string effectName = SingletonBase<PlanetObjData>.Instance.GetDestoryEffectName(id);
        if (!string.IsNullOrEmpty(effectName))
        {
            GamePSPool.Instance.PlayPS(new GamePSParam(effectName, 2, pos));
        }

        rebornTimer = TimerMgr.StartSimpletTimer(SingletonBase<PlanetObjData>.Instance.GetRebornTime(id), Reborn);
    }

    /// <summary>
    /// 重生: shown again with full hp; also used to reset the world between rounds.
    /// </summary>
    public void Reborn()
    {
        TimerMgr.StopTimer(rebornTimer);
        rebornTimer = 0;
        isInit = false;
        ChangeBeAttackState();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Stepped by the touching dinosaur: the wobble of the last hit eases back to the rest shape.
    /// </summary>
    public void UpdateFrame(float deltaTime)
    {
        if (jellyTime <= 0)
        {
            return;
        }
        jellyTime -= deltaTime;
        float t = Mathf.Clamp01(jellyTime / JellyDuration);
        float y = Mathf.Lerp(1, jellyScale, t);
        jellyEffect.localScale = new Vector3(1 / y, y, 1 / y);
    }

    /// <summary>
    /// The attacker turned to another target: this one is no longer under attack.
    /// </summary>
    public void ChangeBeAttackState()
    {
        curAttacker = null;
        jellyTime = 0;
        if (jellyEffect != null)
        {
            jellyEffect.localScale = Vector3.one;
        }
    }
}
