/*
 * Runs one dinosaur's game logic on top of the DinosaurMove and DinosaurProp components that Init
 * fetches from the same GameObject. It tracks coins, a scaled ScoreCount and an unscaled
 * BaseScoreCount, and derives the level from the base score. It also runs sphere casts for coins,
 * nearby obstacles and other dinosaurs. Init must run before StartMove, Reset or any level or
 * score change, because those use dinosaurMove and selfTransform. UpdateFrame is not a Unity
 * message, so another object must call it each frame; it runs only the checks StartMove switched
 * on and then moves the body. Dinosaur collisions compare body size first, then score, and the
 * score changes land one frame later.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DinosaurControllerBase : MonoBehaviour
{
    public Vector3 direction = Vector3.zero;
    public int ctlId;
    public int dinasourId;
    public DinosaurMove dinosaurMove;
    public DinosaurProp dinosaurProp;

    public DinosaurInfoParam infoData;
    /// <summary>
    /// NPCs get difficulty-scaled score gains and their level cap from DataProperyTool; growMulti,
    /// coinRangeMulti, attackMulti and ad coin doubling apply only when this is false.
    /// </summary>
    public bool isNpc; //是否是npc

    public int DestroyCount;

    //内部的自身的transform，减少直接调用transform
    public Transform selfTransform;

    #region Coin检测
    /// <summary>
    /// The counter must exceed this value before a check runs, so CheckCoin runs on every sixth
    /// UpdateFrame, not every fifth.
    /// </summary>
    static int CheckCoinInterval = 5; //x帧检测一次
    static float CoinRadius = 4; //吸附半径的范围
    #endregion

    #region 初始化周围障碍物的检测
    /// <summary>
    /// Used as the sphere radius and, doubled, as the cast distance, so obstacles up to about 60
    /// units ahead are reached.
    /// </summary>
    static float InitCheckRadius = 30;
    /// <summary>
    /// InitCheck runs on every fourth call because the counter must exceed 3.
    /// </summary>
    static int InitCheckInterval = 3;
    #endregion

    /// <summary>
    /// These are reused buffers for non-allocating casts. A cast reports at most the buffer length,
    /// so more than 50 coin hits or 200 obstacle hits in one cast are not seen.
    /// </summary>
    private RaycastHit[] coinHitArr = new RaycastHit[50];
    private RaycastHit[] initCheckRaycastHitArr = new RaycastHit[200];


    /// <summary>
    /// StartMove overwrites this value, and CheckCoin multiplies it by the body scale at cast time.
    /// </summary>
    public float checkCoinRadius = 15; //吸附半径的范围
    protected bool isCheckCoin = false; //是否进行吸附的检测
    private int checkCoinCurConter; //当前检测的帧计数器

    protected bool isInitCheck = false; //是否进行初始化检测
    private int initCheckCounter;

    /// <summary>
    /// StartMove reads coinRangeMulti, DinosaurMove.SetLevel reads attackMulti and AddScore reads
    /// growMulti, each only for non-NPC dinosaurs.
    /// </summary>
    public float coinRangeMulti = 1; //coin吸附范围的倍增
    public float attackMulti = 1; //攻击倍增
    public float growMulti = 1; //成长值倍增

    #region 碰撞相关
     protected bool isAttackCheck = false; //是否进行攻击碰撞的检测
    /// <summary>
    /// Only the first 7 dinosaur hits per frame are handled.
    /// </summary>
    private RaycastHit[] attackCheckRaycastHitArr = new RaycastHit[7];
    #endregion

    #region 不同恐龙的相互碰撞监听
    /// <summary>
    /// Stores, per opponent, the Time.timeSinceLevelLoad of the last resolved hit, so AttackHit can
    /// skip repeats inside its 2-second cooldown.
    /// </summary>
    private Dictionary<DinosaurControllerBase, float> attackDinosourTimeDic = new Dictionary<DinosaurControllerBase, float>();
    #endregion

    #region Coin分数的变化

    private int _des_coinCount;
    //硬币总数
    public int CoinCount
    {
        get
        {
            return _des_coinCount;
        }
        set
        {
            // Listeners are notified on every assignment, even when the value is unchanged.
            _des_coinCount = value;
            if (CoinChangAction != null)
            {
                CoinChangAction(value);
            }
        }
    }

    //动作事件
    public Action<int> CoinChangAction;

    #endregion

    #region 分数相关
    /// <summary>
    /// Multiplier applied to scaled score gains; Reset loads it from the player's saved data.
    /// </summary>
    private float _des_scoreScale = 1;
    private int _des_scoreCount;
    public int ScoreCount
    {
        get
        {
            return _des_scoreCount;
        }
        set
        {
            _des_scoreCount = value;
            // Score is clamped at zero, and listeners get the clamped value.
            _des_scoreCount = _des_scoreCount < 0 ? 0 : _des_scoreCount;

            if(ScoreChangeAction != null)
            {
                ScoreChangeAction(_des_scoreCount);
            }
        }
    }

    //基本的得分
    private int baseScoreCount;
    /// <summary>
    /// On every set, the base score is clamped to at least 0 and converted to a level, which is
    /// clamped to between 1 and GetMaxDinosourLevel. Example: a lookup of 7 with a cap of 5 gives
    /// level 5, and a lookup of 0 gives 1.
    /// </summary>
    public int BaseScoreCount
    {
        get
        {
            return baseScoreCount;
        }
        set
        {
            baseScoreCount = value;
            baseScoreCount = baseScoreCount < 0 ? 0 : baseScoreCount;
            int curLevel = SingletonBase<DinosaurLevelData>.Instance.GetLevelByScore(baseScoreCount);
            curLevel = curLevel < 1 ? 1 : curLevel;
            int maxLevel = GetMaxDinosourLevel();
            curLevel = curLevel > maxLevel ? maxLevel : curLevel;
            DinasourLevel = curLevel;
        }
    }

    //动作事件
    public Action<int> ScoreChangeAction;
    //动作事件
    public Action<float> ScoreScaleChangeAction;

    #endregion

    #region 恐龙等级

    private int dinasourLevel = 1;
    public int DinasourLevel
    {
        get
        {
            return dinasourLevel;
        }
        set
        {
            // The level is also compared with dinosaurMove.level, so after DinosaurMove.Reset
            // drops the movement to level 1, assigning the stored level again still reapplies its
            // stats.
            if (dinasourLevel != value || dinosaurMove.level != value)
            {
                DinasourLevelChange(value);
            }
            dinasourLevel = value;
        }
    }

    //恐龙进化的最大等级
    protected int curDinasourMaxLevel = 1;

    /// <summary>
    /// 恐龙等级变化
    /// </summary>
    /// <param name="level"></param>
    protected virtual void DinasourLevelChange(int level)
    {
        dinosaurMove.SetLevel(level);
    }
    #endregion

    public float ScoreScale
    {
        get
        {
            return _des_scoreScale;
        }
        set
        {
            _des_scoreScale = value;

            if(ScoreScaleChangeAction != null)
            {
                ScoreScaleChangeAction(value);
            }
        }
    }

    /// <summary>
    /// 获得恐龙能够进化的最大等级
    /// </summary>
    /// <returns></returns>
    protected int GetMaxDinosourLevel()
    {
        int maxLevel = 1;

        if (!isNpc)
        {
            maxLevel = curDinasourMaxLevel;
        }
        else
        {
            //Npc的话根据自己的最大值和玩家的最大值随机一个出来
            int maxNpcLevel = curDinasourMaxLevel;
            maxLevel = DataProperyTool.GetMaxNPCDinosourLevel(CharacterMgr.Instance.dinasourLevel, maxNpcLevel, infoData.difficultyType);
        }

        maxLevel = maxLevel < 1 ? 1 : maxLevel;
        return maxLevel;
    }


    /// <summary>
    /// 添加得分
    /// </summary>
    /// <param name="addScore"></param>
    public int AddScore(int addScore,bool isScale = true)
    {
        if (isNpc)
        {
            addScore = (int)(addScore * DataProperyTool.GetBaseScoreScale(infoData.difficultyType)); //把得分缩小
        }

        if (!isNpc)
        {
            addScore = (int)(addScore * growMulti);
        }

        //基础得分不倍增
        BaseScoreCount += addScore;

        int addWithScale = addScore;
        //加成的得分会有倍增
        if (isScale)
        {
            addWithScale = (int)(addScore * ScoreScale);
            ScoreCount += addWithScale;
        }
        else
        {
            ScoreCount += addWithScale;
        }

        return addWithScale;
    }

    /// <summary>
    /// 添加硬币
    /// </summary>
    /// <param name="addCoin"></param>
    public void AddCoin(int addCoin)
    {
        if (!isNpc)
        {
            if (GameMgr.Instance.isAdDoubleCoin)
            {
                if(addCoin > 0)
                {
                    GameMgr.Instance.doubleAdCoinAddCount += addCoin;
                    addCoin *= 2;
                }
            }
        }
        CoinCount += addCoin;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(int dinosourId)
    {
        this.dinasourId = dinosourId;
        if(infoData != null)
        {
            ctlId = infoData.ctlId;
        }


        selfTransform = transform;
        dinosaurMove = GetComponent<DinosaurMove>();
        dinosaurMove.Init(this.dinasourId);
        dinosaurMove.dinosourController = this;

        dinosaurProp = GetComponent<DinosaurProp>();
        dinosaurProp.Init();
        dinosaurProp.dinosourController = this;

        curDinasourMaxLevel = SingletonBase<SelfAnimalData>.Instance.GetMaxLevel(this.dinasourId);
    }

    /// <summary>
    /// 开始给恐龙移动速度，开始移动
    /// </summary>
    public virtual void StartMove()
    {
        dinosaurMove.StartMove();
        isCheckCoin = true;

        //开始进行快慢结合体的碰撞检测
        isInitCheck = true;

        isAttackCheck = true;

        checkCoinRadius = BuildSetting.Instance.coinRange;
        if (!isNpc)
        {
            checkCoinRadius = BuildSetting.Instance.coinRange * coinRangeMulti;
        }

        if (!isNpc)
        {
            if(GameMgr.Instance.isDoubleRangeCoinRadius)
            {
                checkCoinRadius = BuildSetting.Instance.coinAdRange;
            }
        }
    }

    /// <summary>
    /// 停止恐龙的移动
    /// </summary>
    public virtual void StopMove()
    {
        isCheckCoin = false;
        isInitCheck = false;
        isAttackCheck = false;
        dinosaurMove.StopMove();
    }

    /// <summary>
    /// 帧函数
    /// </summary>
    public virtual void UpdateFrame()
    {
        if (isCheckCoin)
        {
            UpdateCheckCoin();
        }

        if (isInitCheck)
        {
            UpdateInitCheck();
        }

        if (isAttackCheck)
        {
            UpdateAttackCheck();
        }

        //身体移动
        dinosaurMove.UpdateFrame();
    }

    /// <summary>
    /// 更新硬币检测
    /// </summary>
    protected void UpdateCheckCoin()
    {
        checkCoinCurConter++;
        if(checkCoinCurConter > CheckCoinInterval)
        {
            checkCoinCurConter = 0;
            CheckCoin();
        }
    }

    /// <summary>
    /// 获得coin检测
    /// </summary>
    private void CheckCoin()
    {
        Vector3 originPoint = selfTransform.position;
        float radius = checkCoinRadius * dinosaurMove.bodyScale;
        int hitCounts = Physics.SphereCastNonAlloc(originPoint, radius, dinosaurMove.transform.forward, coinHitArr, 1, 1 << 11);

        if (hitCounts > 0)
        {
            for (int i = 0; i < hitCounts; i++)
            {
                RaycastHit hit = coinHitArr[i];
                if (hit.transform.CompareTag("Prop"))
                {
                   Coin coin = hit.transform.GetComponent<Coin>();
                    if (coin != null)
                    {
                        coin.GetCoin(this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 更新初始化检测
    /// </summary>
    protected void UpdateInitCheck()
    {
        initCheckCounter++;
        if (initCheckCounter > InitCheckInterval)
        {
            initCheckCounter = 0;
            InitCheck();
        }
    }

    /// <summary>
    /// 初始化检测
    /// </summary>
    private void InitCheck()
    {
        Vector3 originPoint = selfTransform.position;
        float radius = InitCheckRadius;
        int hitCounts = Physics.SphereCastNonAlloc(originPoint, radius, dinosaurMove.transform.forward, initCheckRaycastHitArr, radius * 2, 1 << 0);
        if (hitCounts > 0)
        {
            for (int i = 0; i < hitCounts; i++)
            {
                RaycastHit hit = initCheckRaycastHitArr[i];
                if (hit.transform.CompareTag("Obstacle"))
                {
                    PlanetObjBase planetObj = hit.transform.GetComponent<PlanetObjBase>();
                    if (planetObj != null)
                    {
                        planetObj.Init();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike the coin and obstacle checks, this one has no frame counter and runs every frame.
    /// </summary>
    protected void UpdateAttackCheck()
    {
        AttackCheck();  
    }

    private void AttackCheck()
    {
        Vector3 originPoint = selfTransform.position;
        //吸附的判定跟身体的大小有关
        float radius = dinosaurMove.GetBodyRadius();
        // The sphere uses the scaled capsule radius and is cast that same distance forward, on
        // layer 12 only.
        int hitCounts = Physics.SphereCastNonAlloc(originPoint, radius, dinosaurMove.transform.forward, attackCheckRaycastHitArr, radius, 1 << 12);

        if (hitCounts > 0)
        {
            for (int i = 0; i < hitCounts; i++)
            {
                RaycastHit hit = attackCheckRaycastHitArr[i];
                DinosaurControllerBase otherDinosour = hit.transform.GetComponent<DinosaurControllerBase>();
                if(otherDinosour == null)
                {
                    continue;
                }

                if(otherDinosour == this)
                {
                    continue;
                }
                // Both sides resolve the contact, each against its own cooldown table; only this
                // caller asks for the hit effect, so one effect plays per contact.
                AttackHit(otherDinosour,true);
                otherDinosour.AttackHit(this);
            }
        }
    }

    #region 身体碰撞监听函数实现

    /// <summary>
    /// 攻击命中
    /// </summary>
    /// <param name="otherDinosour"></param>
    /// <param name="isPlayHitEffct"></param>
    public void AttackHit(DinosaurControllerBase otherDinosour,bool isPlayHitEffct = false)
    {
        if (attackDinosourTimeDic.ContainsKey(otherDinosour))
        {
            float startTime = attackDinosourTimeDic[otherDinosour];
            if(Time.timeSinceLevelLoad - startTime < 2)
            {
                return;
            }
        }

        //谁大谁赢，大的吃小的
        //质量大的赢，同质量的时候，谁分数高谁赢
        float selfBodySize = dinosaurMove.GetBodySize();
        float otherBodySize = otherDinosour.dinosaurMove.GetBodySize();

        int addScoreCount = 0;
        int addBaseScore = 0;
        bool isBack = false; //是否被击退

        bool isSelfWin;
        if (Math.Abs(selfBodySize - otherBodySize) < 0.001f)
        {
            if(ScoreCount > otherDinosour.ScoreCount)
            {
                isSelfWin = true;
            }
            else
            {
                isSelfWin = false;
            }
        }
        else if(selfBodySize > otherBodySize)
        {
            isSelfWin = true;
        }
        else
        {
            isSelfWin = false;
        }

        if (isSelfWin)
        {
            //攻击成功，获得对面的身体上的大小的分数
            addBaseScore = (int)(otherDinosour.ScoreCount * BuildSetting.Instance.attackScorePercent / otherDinosour.ScoreScale);
            if (isNpc)
            {
                addBaseScore = (int)(addBaseScore * DataProperyTool.GetBaseScoreScale(infoData.difficultyType)); //把得分缩小
            }
            addBaseScore = addBaseScore < 1 ? 1 : addBaseScore;
            addScoreCount = (int)(addBaseScore * ScoreScale);
        }
        else
        {
            //如果自己开启了盾牌，则不会失败
            if (dinosaurProp.isShield)
            {
                return;
            }

            //被对面吃掉了，扣除自己attackScorePercent比例的得分

            addScoreCount = -(int)(ScoreCount * BuildSetting.Instance.attackScorePercent);
            addBaseScore = (int)(addScoreCount / ScoreScale);
            isBack = true;
        }

        // The captured deltas are applied one frame later, and both setters clamp the results at
        // zero.
        TimerMgr.StartFramesTimer(1, () =>
        {
            BaseScoreCount += addBaseScore;
            ScoreCount += addScoreCount;
        });

        if (!isNpc)
        {
            TopInfoPanel.Instance.PlayHitScore(this, addScoreCount);
        }

        //设置两者的时间
        if (!attackDinosourTimeDic.ContainsKey(otherDinosour))
        {
            attackDinosourTimeDic.Add(otherDinosour, Time.timeSinceLevelLoad);
        }
        else
        {
            attackDinosourTimeDic[otherDinosour] = Time.timeSinceLevelLoad;
        }

        //相撞被击退
        if (isBack)
        {
            // Knockback points from the opponent toward this dinosaur.
            Vector3 hitDir = (selfTransform.position - otherDinosour.selfTransform.position).normalized;
            dinosaurMove.BeHitByOtherDinosour(hitDir);
        }

        if (isPlayHitEffct)
        {
            Vector3 attackPos = (selfTransform.position + otherDinosour.selfTransform.position) / 2;
            GamePSPool.Instance.PlayPS(new GamePSParam("TX_Attack01", 2, attackPos));
        }

    }
    #endregion

    /// <summary>
    /// Needs Init and a non-null infoData. BaseScoreCount = 0 already resolves to level 1, and the
    /// explicit DinasourLevel = 1 together with dinosaurMove.Reset keeps the stored level and the
    /// movement level in step.
    /// </summary>
    public void Reset()
    {
        CoinCount = 0;
        ScoreCount = 0;
        BaseScoreCount = 0;
        ScoreScale = SingletonBase<PlayerData>.Instance.playerData.playerInfo.scoreScale;
        DinasourLevel = 1;
        DestroyCount = 0;
        selfTransform.position = MonoSingletonBase<InitialPointMgr>.Instance.GetInitialPos(infoData.initialIndex);
        direction = Vector3.forward;
        selfTransform.localEulerAngles = new Vector3(0, -135, 0);

        dinosaurMove.Reset();
        dinosaurProp.Reset();
    }

    /// <summary>
    /// 道具扣除得分
    /// </summary>
    /// <param name="attack"></param>
    public void SubAttackByProp(int attack)
    {
        if(BaseScoreCount <= 0)
        {
            return;
        }
        int addWithScale =  AddScore(-attack);
        if (!isNpc)
        {
            TopInfoPanel.Instance.PlayHitScore(this, addWithScale);
        }
    }

    /// <summary>
    /// Same path as SubAttackByProp but with no zero-score guard; the scaled gain is shown only for
    /// the player.
    /// </summary>
    public void AddAttackByProp(int attack)
    {
        int addWithScale = AddScore(attack);
        if (!isNpc)
        {
            TopInfoPanel.Instance.PlayHitScore(this, addWithScale);
        }
    }

    /// <summary>
    /// 设置是否为第一名
    /// </summary>
    /// <param name="isNumberOne"></param>
    public void SetCrown(bool isNumberOne)
    {
        if (dinosaurMove.crownGO != null)
        {
            dinosaurMove.crownGO.SetActive(isNumberOne);
        }
        else
        {
            Debug.Log("crown is null");
        }
    }
}
