/*
 * Manages one dinosaur's single held item and the timed effects it starts or suffers. AddProp
 * picks an item by rank and score, UseProp runs it once and clears the slot, and an NPC holder
 * uses its item by itself after a random delay. Shield, speed-up and electric shock each pair a
 * flag with a timer id and an effect object taken from the shared particle pool that Init sets, so
 * Init must run before anything else. A timer id of zero means no timer is running, which Reset
 * relies on. Hits from other dinosaurs come in through StartElectricShock and the Be... methods;
 * an active shield blocks them, and otherwise they move a share of base score from victim to
 * attacker.
 */
using UnityEngine;
using System;
using PathologicalGames;
using System.Collections.Generic;

public class DinosaurProp : MonoBehaviour
{
    public DinosaurControllerBase dinosourController;
    public PropType curPropType = PropType.None;
    public bool isShield;
    /// <summary>
    /// Id returned by TimerMgr, or 0 when no shield timer is running.
    /// </summary>
    private long shieldTimer;
    private Transform shieldTransform;
    /// <summary>
    /// The default of 3 seconds is replaced by the BuildSetting value in Init.
    /// </summary>
    private float shieldDuration = 3;
    private bool isSpeedup;
    private long speedupTimer;
    private Transform speedupTransform;
    private float speedupDuration = 3;
    
    private Transform electricityNetTransform;
    private bool isElectricShock;
    private long electricShockTimer;
    private Transform electricShockTransform;
    private float electricShockDuration = 3;

    /// <summary>
    /// Id of the repeating bomb-drop timer; Reset stops it and sets it back to 0.
    /// </summary>
    public long bombTimer;
    private long  npcUserPropTimer;
    SpawnPool psPool;
    public void Init()
    {
        curPropType = PropType.None;
        psPool = PoolManager.Pools["GamePSPool"];
        shieldDuration = BuildSetting.Instance.shieldDuration;
        speedupDuration = BuildSetting.Instance.speedupDuration;
        electricShockDuration = BuildSetting.Instance.electricShockDuration;
    }

    public void AddProp()
    {
        PropType propType = GetRandomProp();
        // Any item already held is replaced, not stacked.
        curPropType = propType;
        if (!dinosourController.isNpc)
        {
            GameUIPanel.Instance.RefreshProp();
            CollectInfoEvent.SendEvent(EventType.Get_Prop,new string[]{"Name",curPropType.ToString()});
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.GetProp);
        }
        else
        {
            // With int arguments this is the int overload, whose upper bound is exclusive, so the
            // NPC waits 1, 2, 3 or 4 whole seconds.
            float waitSecond = UnityEngine.Random.Range(1, 5);
            npcUserPropTimer = TimerMgr.StartSimpletTimer(waitSecond, NPCUseProp);
        }
      
        if (!dinosourController.isNpc)
        {
            AudioManager.Instance.PlaySound(SoundName.PropItemBox);
        }
    }

    private void NPCUseProp()
    {
        UseProp();
    }

    public void UseProp()
    {
        // An empty slot does nothing, so a second call after the item is used has no effect.
        if (curPropType == PropType.None)
        {
            return;
        }
        switch (curPropType)
        {
            case PropType.Shield:
                StartShield();
                break;
            case PropType.FlyShoe:
                StartSpeedup();
                break;
            case PropType.ElectricityNet:
                StartElectricityNet();
                break;
            case PropType.Bomb:
                StartBomb();
                break;
            case PropType.Missile:
                StartMissile();
                break;
        }
        // The slot is cleared after dispatch, so each item is used at most once.
        curPropType = PropType.None;

        if (!dinosourController.isNpc)
        {
            MonoSingletonBase<MissionMgr>.Instance.CheckMission(MissionType.UseProp,1);
            MonoSingletonBase<AdManager>.Instance.ShowAD(ADType.CPAD, ADSpot.UseProp);
        }
    }
    

    public PropType GetRandomProp()
    {
        // The cast drops the fraction of ScoreScale before it is used to filter items.
        int ScoreScale = (int) dinosourController.ScoreScale;
        int rank = GameMgr.Instance.GetCurRank(dinosourController);
        List<int> eligiblePropIdList = SingletonBase<PropData>.Instance.GetEligiblePropIdList(rank, ScoreScale);
        // The pick is weighted among the items allowed for this rank and score.
        return SingletonBase<PropData>.Instance.GetPropByWeight(eligiblePropIdList);
    }

    public void Reset ()
    {
        curPropType = PropType.None;
        
        // Each effect is stopped only if its timer id is non-zero, so calling Reset twice is
        // harmless.
        if (npcUserPropTimer != 0)
        {
            TimerMgr.StopTimer(npcUserPropTimer);
            npcUserPropTimer = 0;
        }
        if (shieldTimer != 0)
        {
            TimerMgr.StopTimer(shieldTimer);
            StopShield();
        }
        if (speedupTimer != 0)
        {
            TimerMgr.StopTimer(speedupTimer);
            StopSpeedup();
        }
        if (bombTimer != 0)
        {
            TimerMgr.StopTimer(bombTimer);
            bombTimer = 0;
        }

        if (electricShockTimer != 0)
        {
            TimerMgr.StopTimer(electricShockTimer);
            StopElectricShock();
        }
    }

    void StartShield()
    {
        if (!dinosourController.isNpc)
        {
            AudioManager.Instance.PlaySound(SoundName.Shield);
        }
        // Using a shield while shielded restarts the full duration and spawns no second effect.
        if (isShield)
        {
            TimerMgr.StopTimer(shieldTimer);
            shieldTimer = TimerMgr.StartSimpletTimer(shieldDuration, StopShield);
        }
        else
        {
            isShield = true;
            shieldTimer = TimerMgr.StartSimpletTimer(shieldDuration,StopShield);
            // The shield effect is scaled per dinosaur species so it covers bodies of different
            // sizes.
            float shieldScale = SingletonBase<SelfAnimalData>.Instance.GetSheildScale(dinosourController.infoData.dinosourId);
            shieldTransform = psPool.Spawn("Shield");
            // Parenting to this dinosaur makes the effect follow it.
            shieldTransform.SetParent(transform);
            shieldTransform.localPosition = Vector3.zero;
            shieldTransform.localScale = new Vector3(shieldScale, shieldScale, shieldScale);
            shieldTransform.gameObject.SetActive(true);
        }
    }

    void StopShield()
    {
        isShield = false;
        TimerMgr.StopTimer(shieldTimer);
        shieldTimer = 0;
     
        // The effect goes back under the pool's transform before despawning, so it no longer moves
        // with this dinosaur.
        shieldTransform.SetParent(psPool.transform);
        psPool.Despawn(shieldTransform);
        shieldTimer = 0;
    }

    void StartSpeedup()
    {
        if (!dinosourController.isNpc)
        {
            AudioManager.Instance.PlaySound(SoundName.Speedup);
        }
        // As with the shield, a second speed-up only restarts the timer.
        if (isSpeedup)
        {
            TimerMgr.StopTimer(speedupTimer);
            speedupTimer = TimerMgr.StartSimpletTimer(speedupDuration, StopSpeedup);
        }
        else
        {
            isSpeedup = true;
            speedupTimer = TimerMgr.StartSimpletTimer(speedupDuration, StopSpeedup);
            // The flag is set before this call, so the movement component is told true.
            this.dinosourController.dinosaurMove.SetSpeedup(isSpeedup);
            speedupTransform = psPool.Spawn("Speedup");
            speedupTransform.SetParent(transform);
            speedupTransform.localPosition = Vector3.zero;
            speedupTransform.localRotation = Quaternion.identity;
            speedupTransform.localScale = Vector3.one;
            speedupTransform.gameObject.SetActive(true);
        }
    }

    void StopSpeedup()
    {
        isSpeedup = false;
        speedupTimer = 0;
        this.dinosourController.dinosaurMove.SetSpeedup(isSpeedup);
      
        speedupTransform.SetParent(psPool.transform);
        psPool.Despawn(speedupTransform);
        speedupTimer = 0;
    }

    void StartElectricityNet()
    {
        electricityNetTransform = psPool.Spawn("ElectricityNet");
        // The net is placed at the current world position and not parented, so it stays where it
        // was used.
        electricityNetTransform.position = transform.position;
        electricityNetTransform.gameObject.SetActive(true);
        float scale = dinosourController.dinosaurMove.bodyScale;
        electricityNetTransform.localScale = new Vector3(scale, scale, scale);
        // The owner is passed so the net can report who cast it when it hits another dinosaur.
        electricityNetTransform.GetComponent<ElectricityNetCheck>().Setup(dinosourController);
    }

    public void StartElectricShock(DinosaurControllerBase attackDinosaur)
    {
        // A shielded dinosaur ignores the shock completely, with no freeze and no score loss.
        if (isShield)
        {
            return;
        }
        // A new shock while shocked only extends the freeze and takes no more score.
        if (isElectricShock)
        {
            TimerMgr.StopTimer(electricShockTimer);
            electricShockTimer = TimerMgr.StartSimpletTimer(electricShockDuration,StopElectricShock);
           
        }
        else
        {
            isElectricShock = true;
            electricShockTimer =  TimerMgr.StartSimpletTimer(electricShockDuration,StopElectricShock);
            this.dinosourController.dinosaurMove.SetFreeze(true);
            GamePSParam eleShockPSParam = new GamePSParam("BUFF_DianWang_ShouJi02", 1, transform, 0);
            GamePSPool.Instance.PlayPS(eleShockPSParam);
            electricShockTransform = psPool.Spawn("BUFF_DianWang_Suo");
            electricShockTransform.SetParent(transform);
            electricShockTransform.localPosition = Vector3.zero;
            electricShockTransform.localScale = Vector3.one;
            electricShockTransform.gameObject.SetActive(true);
            float attackPercent = BuildSetting.Instance.electricAttackPercent;
            // Example: base score 200 and a percent of 0.1 give 20, which is taken from this
            // dinosaur and given to the attacker; the cast truncates, so 0.25 would become 0.
            int subscoreCount = (int) (dinosourController.BaseScoreCount * attackPercent);
            dinosourController.SubAttackByProp(subscoreCount);
            attackDinosaur.AddAttackByProp(subscoreCount);
            // The hit sound plays when the player is either the victim or the attacker.
            if (!dinosourController.isNpc||!attackDinosaur.isNpc)
            {
                AudioManager.Instance.PlaySound(SoundName.ElectricityNet_Hit);
            }
        }
    }

    void StopElectricShock()
    {
        isElectricShock = false;
        electricShockTimer = 0;
        // Unfreezing on timeout is what ends the shock's effect on movement.
        this.dinosourController.dinosaurMove.SetFreeze(false);
       
        electricShockTransform.SetParent(psPool.transform);
        psPool.Despawn(electricShockTransform);
        electricShockTimer = 0;
    }

    void StartBomb()
    {
        // A repeating timer whose callback drops a bomb wherever this dinosaur is at that moment.
        bombTimer = TimerMgr.StartRepeatTimer(0, 0.5f, 5, () =>
        {
            Transform bomb = psPool.Spawn("Bomb");
            bomb.position = transform.position;
            bomb.gameObject.SetActive(true);
            bomb.GetComponent<Bomb>().Setup(dinosourController);
        });
    }

    public void BeBombAttack(DinosaurControllerBase attackDinosaur)
    {
        if (isShield)
        {
            return;
        }
        float attackPercent = BuildSetting.Instance.bombAttackPercent;
        // Same score transfer as the shock, using the bomb's own percent.
        int subscoreCount = (int) (dinosourController.BaseScoreCount * attackPercent);
        dinosourController.SubAttackByProp(subscoreCount);
        attackDinosaur.AddAttackByProp(subscoreCount);
    }

    public void RecycleProp(PropBase prop)
    {
        // Returns a finished prop object to the shared pool.
        psPool.Despawn(prop.transform);
    }

    void StartMissile()
    {
        int count = 2;
        List<DinosaurControllerBase> closeDinosaurList = GetCloserOtherDinosaurList();

        Transform missile = psPool.Spawn("Missile");
        missile.position = transform.position;
        missile.gameObject.SetActive(true);
        // The first missile starts at the user and is set to move up; the others are placed on the
        // targets.
        missile.GetComponent<Missile>().SetMoveup(dinosourController);
        
        for (int i = 0; i < count; i++)
        {
            Transform missileTarget = psPool.Spawn("Missile");
            // The list is sorted nearest first, so the two closest other dinosaurs are targeted.
            missileTarget.position = closeDinosaurList[i].transform.position;
            missileTarget.gameObject.SetActive(true);
            missileTarget.GetComponent<Missile>().Setup(dinosourController);
        }
        if (!dinosourController.isNpc)
        {
            AudioManager.Instance.PlaySound(SoundName.MissileFire);
        }
    }

    public void BeMissileAttack(Missile missile)
    {
        if (isShield)
        {
            return;
        }
        DinosaurControllerBase attackDinosaur = missile.selfDinosaur;
        float attackPercent = BuildSetting.Instance.missileAttackPercent;
        int subscoreCount =(int)( dinosourController.BaseScoreCount * attackPercent);
        dinosourController.SubAttackByProp(subscoreCount);
        // The knockback points from the missile toward this dinosaur.
        Vector3 fromDir = transform.position - missile.transform.position;
        dinosourController.dinosaurMove.BeHitByOtherDinosour(fromDir);
        // A dinosaur hit by its own missile loses score but does not reward itself.
        if (attackDinosaur != this.dinosourController)
        {
            attackDinosaur.AddAttackByProp(subscoreCount);
        }
    }
    
   private List<DinosaurControllerBase> GetCloserOtherDinosaurList()
    {
        List<DinosaurControllerBase> dinosourList = new List<DinosaurControllerBase>();
        // The list is a copy, so removing self and sorting leave the game's list unchanged.
        dinosourList.AddRange(GameMgr.Instance.dinosourList);
        dinosourList.Remove(dinosourController);
        dinosourList.Sort((a, b) =>
        {
            // Squared distances give the same order as true distances without a square root.
            float disA = (a.transform.position - dinosourController.transform.position).sqrMagnitude;
            float disB = (b.transform.position - dinosourController.transform.position).sqrMagnitude;
            
            return disA.CompareTo(disB);
        });
        return dinosourList;
    }
}
