/*
 * Runs a planet prop box that appears by chance and gives a prop to the dinosaur that destroys it.
 * Refresh succeeds with chance 0.5 during the first 45 seconds of play and 0.8 afterwards. On
 * success it shows the box after a particle effect; otherwise it retries in 30 seconds. Hits lower
 * its hp by the attacker's attack, and at zero the box hides, schedules the next refresh, grants a
 * prop and plays an effect, plus a sound for a non-NPC. Reset stops a pending refresh.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 道具宝箱
/// 目前配置与PlanetObjBase配套使用，但道具宝箱能接受的伤害个数需要配置
/// </summary>
public class PropItemBox : PlanetObjBase
{
    private long refreshTimer;
    public ParticleSystem particle;
    public GameObject boxGo;

    private readonly float[] probabilityArr = new[] { 0.5f, 0.8f };
    private float GetProbability()
    {
        // Elapsed play time is max minus left; with 100 max and 70 left, 30 have elapsed, which is
        // under 45, so the chance is 0.5.
        if (GameMgr.Instance.maxGamePlayTime - GameMgr.Instance.leftGamePlayTime < 45)
        {
            return probabilityArr[0];
        }

        return probabilityArr[1];
    }

    private void Start()
    {
        // The box starts hidden and shows only when Refresh succeeds.
        gameObject.SetActive(false);
        PlanetObjMgr.Instance.RegisterPropItem(this);
    }

    /// <summary>
    /// 刷新道具宝箱
    /// </summary>
    public void Refresh()
    {
        // A successful roll schedules no further refresh; the next one is scheduled when the box
        // is destroyed.
        refreshTimer = 0;

        // On a failed roll the box stays hidden and tries again after 30 seconds.
        if (Random.value <= GetProbability())
        {
            SetData();

            gameObject.SetActive(true);
            particle.Play();
            // The box model appears 0.15 s after the particle effect starts.
            boxGo.SetActive(false);
            TimerMgr.StartSimpletTimer(0.15f, () =>
            {
                boxGo.SetActive(true);
            });
        }
        else
        {
            gameObject.SetActive(false);
            StartRefreshTimer();
        }
    }

    /// <summary>
    /// 开始刷新计时器
    /// </summary>
    private void StartRefreshTimer()
    {
        // The timer id is kept so Reset can stop a pending refresh.
        refreshTimer = TimerMgr.StartSimpletTimer(30, Refresh);
    }

    public void Reset()
    {
        TimerMgr.StopTimer(refreshTimer);
        gameObject.SetActive(false);
    }

    public override void Init()
    {
        // isInit makes this run once, so later hits do not reapply SetData.
        if (isInit) return;
        isInit = true;
        transform.localScale = Vector3.one;
        SetData();
    }

    //行为
    public override void BeHit(Vector3 direction, DinosaurMove atker)
    {
        Init();
        curAttacker = atker;
        // Each hit subtracts the attacker's attack, and the box is destroyed at 0 or below.
        curHp -= curAttacker.attack;
        hitTimes++;

        if (curHp <= 0)
        {
            BeDestory(curAttacker);
        }
    }

    public override void BeDestory(DinosaurMove atker)
    {
        Init();

        gameObject.SetActive(false);
        StartRefreshTimer();

        if (atker != null)
        {
            atker.RemoveAttackObject(this);
        }

        var dinosaurCtrl = atker.dinosourController;
        dinosaurCtrl.dinosaurProp.AddProp();

        curAttacker = null;
        if (!dinosaurCtrl.isNpc)
        {
            var soundName = SingletonBase<PlanetObjData>.Instance.GetSoundName(id);
            if (!string.IsNullOrEmpty(soundName))
            {
                // The sound name from the table is parsed into the SoundName enum by name.
                var soundNameEnum = (SoundName)Enum.Parse(typeof(SoundName), soundName);
                PlanetObjMgr.Instance.PlayIntervalSound(soundNameEnum);
            }
        }

        var param = new GamePSParam("DaoJu_Box_02", 2, transform.position);
        GamePSPool.Instance.PlayPS(param);
    }
}
