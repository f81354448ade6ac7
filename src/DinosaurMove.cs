/*
 * Moves a dinosaur's rigidbody along a steering direction and handles attacks on the obstacles it
 * touches. Per-animal stats come from SelfAnimalData by id, and per-level modifiers from
 * DinosaurLevelData in SetLevel. On every fourth UpdateFrame, a short sphere cast rebuilds
 * touchObjList: obstacles weaker than attack are destroyed at once, the others are kept, and the
 * nearest becomes curAttackObj. While a target is held, the body turns toward it at reduced speed,
 * and the externally called AttackEvent strikes it. Init must run first because it caches the
 * components every other method uses.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dinosour的移动基类
/// </summary>
public class DinosaurMove : MonoBehaviour
{
    public int id;
    public bool isMove = false;

    public float curSpeed = 0;
    public float moveSpeed = 10;
    [Range(0.001f, 1f)]
    private float attackMoveSpeedPrecent = 0.8f;
    public Vector3 moveDirection = Vector3.forward;
    public Vector3 curMoveDirection;
    /// <summary>
    /// Multiplied by Time.deltaTime to form the rotation Lerp factor, so larger values turn faster.
    /// </summary>
    public float bodyAngleSpeed = 10;
    public int attack = 100;
    public int level = 1;
    public float bodyScale = 1;

    protected Transform selfTransform;
    public Rigidbody rigidbody;
    private Vector3 velocityChange;
    private CharacterController characterCon;

    /// <summary>
    /// SetAttackClosestObj keeps isAttackObj true only while curAttackObj is non-null. MoveByForce
    /// and Attack dereference curAttackObj whenever the flag is set.
    /// </summary>
    public PlanetObjBase curAttackObj; //当前在攻击的目标
    public bool isAttackObj; //是否正在在攻击状态
    private float attackInterval = 0.85f; //攻击的间隔
    private float atkIntervalCal;

    public List<PlanetObjBase> touchObjList = new List<PlanetObjBase>();

    public AnimatorMgr animatorMgr;
    public DinosaurControllerBase dinosourController;

    public GameObject crownGO; //皇冠

    #region 检测攻击碰撞
    /// <summary>
    /// Obstacle detection runs on every fourth UpdateFrame because the counter must exceed 3.
    /// </summary>
    static int checkAttackObjInterval = 3; //x帧检测一次
    private int checkAttackObjCounter;
    private bool isCheckAttackObj;

    private RaycastHit[] attackObjHitArr = new RaycastHit[100];
    #endregion


    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(int id)
    {
        this.id = id;

        selfTransform = transform;
        characterCon = GetComponent<CharacterController>();
        rigidbody = GetComponent<Rigidbody>();
        animatorMgr = GetComponentInChildren<AnimatorMgr>();
        capsuleCollider = GetComponent<CapsuleCollider>();

        moveSpeed = SingletonBase<SelfAnimalData>.Instance.GetMoveSpeed(id);
        bodyAngleSpeed = SingletonBase<SelfAnimalData>.Instance.GetRotateSpeed(id);
        attack = SingletonBase<SelfAnimalData>.Instance.GetAttack(id);

        animatorMgr.Init();

        SetLevel(1);

        isFirstMove = false;

        SetPhysic(false);
    }

    /// <summary>
    /// attack is the animal's base attack plus the level bonus, times attackMulti for a player
    /// controller once one is linked. Speed is the base speed times the level scale (10 × 1.2 =
    /// 12). bodyScale takes its new value at once while the visible scale tweens over 2 seconds, so
    /// the radius and size getters use the target scale immediately.
    /// </summary>
    public void SetLevel(int lvl)
    {
        level = lvl;
        int addAttack = SingletonBase<DinosaurLevelData>.Instance.GetAttack(lvl);
        float speedScale = SingletonBase<DinosaurLevelData>.Instance.GetSpeed(lvl);
        bodyScale = SingletonBase<DinosaurLevelData>.Instance.GetBodyScale(lvl);
        float aniSpeed = SingletonBase<DinosaurLevelData>.Instance.GetAnimatorSpeed(lvl);

        attack = SingletonBase<SelfAnimalData>.Instance.GetAttack(id) + addAttack;
        moveSpeed = SingletonBase<SelfAnimalData>.Instance.GetMoveSpeed(id) * speedScale;
        animatorMgr.SetPlaySpeed(aniSpeed);

        transform.DOScale(new Vector3(bodyScale,bodyScale,bodyScale), 2);
        bodyAngleSpeed = SingletonBase<SelfAnimalData>.Instance.GetRotateSpeed(id);
        float bodyRotaSpeed = SingletonBase<DinosaurLevelData>.Instance.GetBodyRotateSpeed(lvl);
        bodyAngleSpeed *= bodyRotaSpeed;

        //根据当前恐龙的等级和攻击倍数设置攻击力
        
        if (dinosourController != null)
        {
            if (!dinosourController.isNpc)
            {
                attack = (int)(attack * dinosourController.attackMulti);
            }
        }
    }

    /// <summary>
    /// Compares the level with the animal's own max, not the NPC cap used by the controller.
    /// </summary>
    public bool IsMaxLevel()
    {

        int maxLevel = SingletonBase<SelfAnimalData>.Instance.GetMaxLevel(id);
        if (level >= maxLevel)
        {
            return true;
        }
        return false;
    }

    private bool isSpeedup = false;
    /// <summary>
    /// Only affects MoveByForce when no target is held; with speedupPercent 0.5, speed 10 becomes
    /// 15.
    /// </summary>
    public void SetSpeedup(bool isSpeedup)
    {
        this.isSpeedup = isSpeedup;
    }

    CapsuleCollider capsuleCollider;

    /// <summary>
    /// 获得身体的高度
    /// </summary>
    /// <returns></returns>
    public float GetBodyHeight()
    {
        return capsuleCollider.height;
    }

    /// <summary>
    /// 获得碰撞的半径
    /// </summary>
    /// <returns></returns>
    public float GetBodyRadius()
    {
        return capsuleCollider.radius*bodyScale;
    }

    /// <summary>
    /// Makes animatorMgr.StartMove fire only on the first non-zero direction after Init or Reset.
    /// </summary>
    private bool isFirstMove = false; //是否是第一次移动

    public void Reset()
    {
        SetLevel(1);
        selfTransform.localScale = Vector3.one;
        isFirstMove = false;

        touchObjList.Clear();
        curAttackObj = null;
        isAttackObj = false;

        if(crownGO != null)
        {
            crownGO.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the current direction and speed and enables obstacle detection.
    /// </summary>
    public virtual void StartMove()
    {
        SetPhysic(true);
        isMove = true;

        curMoveDirection = moveDirection;
        curSpeed = moveSpeed;
        isCheckAttackObj = true;
    }

    public virtual void StopMove()
    {
        SetPhysic(false);
        isMove = false;
        animatorMgr.Idle();
        isCheckAttackObj = false;
    }

    /// <summary>
    /// 设置移动方向
    /// </summary>
   public void SetMoveDirection(Vector3 direction)
    {
        moveDirection = direction.normalized;
        curMoveDirection = direction.normalized;

        if (!isFirstMove)
        {
            if (direction != Vector3.zero)
            {
                isFirstMove = true;
                animatorMgr.StartMove();
            }
        }
    }

    /// <summary>
    /// 设置苏醒的物理逻辑
    /// </summary>
    /// <param name="isEnable"></param>
    public void SetPhysic(bool isEnable)
    {
        rigidbody.isKinematic = !isEnable;
        capsuleCollider.enabled = isEnable;
    }

    /// <summary>
    /// 更新帧函数
    /// </summary>
    public void UpdateFrame()
    {
        if(GameMgr.Instance.gameState == GameState.Pause)
        {
            return;
        }

        if (isFreeze)
        {
            return;
        }
        //移动身体
        MoveByForce();
        if (isCheckAttackObj)
        {
            //更新检测攻击的目标
            UpdateCheckAttackObj();
        }

        UpdateTouchObject();
    }

    //平滑移动
    public void MoveByForce()
    {
        if (!isMove)
            return;
        if (curMoveDirection == Vector3.zero)
            return;
        if (isAttackObj)
        {
            //减速转向，攻击目标
            Vector3 atkDir = curAttackObj.transform.position - selfTransform.position;
            // Flattening the vector keeps the turn to yaw only.
            atkDir.y = 0;
            Quaternion targetQua = Quaternion.LookRotation(atkDir.normalized);
            Quaternion quaternion = Quaternion.Lerp(selfTransform.rotation, targetQua, Time.deltaTime * 6);
            rigidbody.MoveRotation(quaternion);

            curSpeed = moveSpeed * attackMoveSpeedPrecent;
        }
        else
        {
            Quaternion targetQua = Quaternion.LookRotation(curMoveDirection.normalized);
            Quaternion quaternion = Quaternion.Lerp(selfTransform.rotation, targetQua, Time.deltaTime * bodyAngleSpeed);
            rigidbody.MoveRotation(quaternion);

            if (isSpeedup)
            {
                curSpeed = moveSpeed * (1 + BuildSetting.Instance.speedupPercent);
            }
            else
            {
                curSpeed = moveSpeed;
            }
        }



        rigidbody.MovePosition(rigidbody.position + curMoveDirection * curSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 检测到攻击事件，判定是否产生攻击事件
    /// </summary>
    public void AttackEvent()
    {
        //检测到攻击事件
        if (isAttackObj)
        {
            Attack();
        }
    }

    /// <summary>
    /// 攻击事件
    /// </summary>
    private void Attack()
    {

        //攻击当前的目标obj，摧毁到指定的碎片
        Vector3 atkPos = curAttackObj.transform.position - selfTransform.position;
        curAttackObj.BeHit(atkPos.normalized, this);
    }


    IEnumerator IEDelayRemove(PlanetObjBase pObj)
    {
        yield return new WaitForSeconds(0.5f);

        RemoveAttackObject(pObj);

    }

    /// <summary>
    ///  外界添加
    /// </summary>
    /// <param name="atkObj"></param>
    public void AddAttackObject(PlanetObjBase atkObj)
    {
        if (atkObj == null)
            return;

        if (touchObjList.IndexOf(atkObj) < 0)
        {
            touchObjList.Add(atkObj);
        }
    }

    /// <summary>
    /// 移除攻击的物体
    /// </summary>
    /// <param name="atkObj"></param>
    public bool RemoveAttackObject(PlanetObjBase atkObj)
    {
        if (!isMove)
            return false;

        if (atkObj == null)
            return false;
        bool result = false;
        if (touchObjList.IndexOf(atkObj) >= 0)
        {
            touchObjList.Remove(atkObj);
            result = true;
        }

        curAttackObj = null;
        isAttackObj = false;

        SetAttackClosestObj();

        return result;
    }

    /// <summary>
    /// 检测并且摧毁目标
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    private bool CheckAndDestoryObj(PlanetObjBase obj)
    {
        if (obj.curHp >= attack)
            return false;

        if (obj == curAttackObj)
            return false;

        obj.BeDestory(this);
        return true;
    }

    /// <summary>
    /// 处理碰撞到的物体
    /// </summary>
    private void UpdateTouchObject()
    {
        float deltaTime = Time.deltaTime;

        // The count is cached, so the list must not change while this loop runs.
        for(int i = 0,length = touchObjList.Count; i < length; i++)
        {
            //有形变组件
            if(touchObjList[i].jellyEffect != null)
            {
                touchObjList[i].UpdateFrame(deltaTime);
            }
        }
    }


    #region 检测攻击的物体
    /// <summary>
    /// The list is rebuilt from scratch on each pass, so objects no longer hit by the cast drop
    /// out.
    /// </summary>
    private void UpdateCheckAttackObj()
    {
        checkAttackObjCounter++;
        if (checkAttackObjCounter > checkAttackObjInterval)
        {
            checkAttackObjCounter = 0;
            touchObjList.Clear();
            CheckAttackObj();

            //检测完所有的攻击目标后，根据距离设置最近的目标
            SetAttackClosestObj();
        }
    }

    //检测玩家身体上的碰撞
    private void CheckAttackObj()
    {
        Vector3 originPoint = selfTransform.position;
        float radius = capsuleCollider.radius*bodyScale;
        originPoint.y += radius;
        int hitCounts = Physics.SphereCastNonAlloc(originPoint, radius, selfTransform.forward, attackObjHitArr, radius* 1.5f, 1 << 0);
        if (hitCounts > 0)
        {
            for (int i = 0; i < hitCounts; i++)
            {
                RaycastHit hit = attackObjHitArr[i];
                if (hit.transform.CompareTag("Obstacle"))
                {
                    PlanetObjBase planetObj = hit.transform.gameObject.GetComponent<PlanetObjBase>();
                    if(planetObj != null)
                    {
                        if (!CheckAndDestoryObj(planetObj))
                        {
                            AddAttackObject(planetObj);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置距离最近的物体
    /// </summary>
    private void SetAttackClosestObj()
    {
        PlanetObjBase pObj = GetClosestObj();
        if (curAttackObj == null)
        {
            curAttackObj = pObj;
        }
        else
        {
            //如果原来的对象还在touch状态，则保持这个obj状态不变
            if (touchObjList.IndexOf(curAttackObj) >= 0)
            {
                return;
            }

            curAttackObj.ChangeBeAttackState();
            curAttackObj = pObj;
        }


        if (curAttackObj != null)
        {
            isAttackObj = true;
            animatorMgr.Attack();
        }
        else
        {
            isAttackObj = false;
            animatorMgr.BackToMove();
        }
    }

    /// <summary>
    /// Compares squared distances, which give the same ordering without a square root; an empty
    /// list returns null.
    /// </summary>
    private PlanetObjBase GetClosestObj()
    {
        PlanetObjBase closestObj = null;

        Vector3 pos = selfTransform.position + capsuleCollider.center;

        float distance = Mathf.Infinity;

        for (int i = 0, length = touchObjList.Count; i < length; i++)
        {
            Vector3 diff = pos - touchObjList[i].transform.position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                distance = curDistance;
                closestObj = touchObjList[i];
            }
        }

        return closestObj;
    }
    #endregion

    /// <summary>
    /// 获得当前身体的大小
    /// </summary>
    /// <returns></returns>
    public float GetBodySize()
    {
        return capsuleCollider.height * bodyScale;
    }

    /// <summary>
    /// 被击中被击退
    /// </summary>
    public void BeHitByOtherDinosour(Vector3 direction)
    {
        if (isFreeze)
            return;

            direction = direction.normalized;
        rigidbody.AddForce(direction * BuildSetting.Instance.attackForce,ForceMode.Impulse);
    }

    private bool isFreeze = false;

    /// <summary>
    /// Freezing stops UpdateFrame work and knockback, and pauses the animator through GamePause.
    /// </summary>
    public void SetFreeze(bool isFreeze)
    {
        this.isFreeze = isFreeze;
        animatorMgr.GamePause(isFreeze);
    }
}
