/*
 * Flies a helicopter whose rotors spin without end. While the game is playing, it scans for
 * dinosaurs around itself at a fixed interval, fires a bullet through BulletMgr at the first
 * dinosaur it may shoot, and turns smoothly toward that dinosaur each frame. Update runs the scan
 * every attackInterval seconds. AttackCheck picks and shoots a target and reports whether it
 * fired, and only a change in that result pauses or resumes the MoveObject. A dinosaur stops being
 * chosen once its shot count passes MaxAttackTimes, so others in range get a turn.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class Helicopter : MonoBehaviour
{
    public Transform rotorTail;
    public Transform rotorMain;
    public Transform firePointTransform;

    /// <summary>
    /// 攻击力
    /// </summary>
    public int attack = 10;

    /// <summary>
    /// 检测间隔
    /// </summary>
    public float attackInterval = 0.3f;

    /// <summary>
    /// 检测范围
    /// </summary>
    public float radius = 12f;
    /// <summary>
    /// At most seven hits are kept per scan, and SphereCastNonAlloc drops any further hits in
    /// range.
    /// </summary>
    RaycastHit[] attackCheckRaycastHitArr = new RaycastHit[7];

    /// <summary>
    /// 追踪速度
    /// </summary>
    public float angleSpeed = 20;


    private Transform selfTransform;
    private float intervalCounter = 0;
    private bool isFiring = false;

    /// <summary>
    /// 移动控制器
    /// </summary>
    public MoveObject moveObject;

    private DinosaurControllerBase targetDinosaur;
    private DinosaurControllerBase curDinosaur;
    private int attackTimes = 0;

    /// <summary>
    /// After more than 10 shots at the same dinosaur it is skipped, letting another dinosaur in
    /// range be chosen.
    /// </summary>
    const int MaxAttackTimes = 10;

    private void Start()
    {
        StartMove();
        selfTransform = transform;
        // This runs after StartMove and replaces any MoveObject set in the inspector with the one
        // on this object; Update calls SetPuase on it.
        moveObject = GetComponent<MoveObject>();
    }


    private void StartMove()
    {
        // Incremental loops add 180 degrees each cycle, so the tail rotor turns fully every 0.2 s
        // and the main rotor every 0.4 s.
        rotorTail.DOBlendableLocalRotateBy(new Vector3(180, 0, 0), 0.1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        rotorMain.DOBlendableLocalRotateBy(new Vector3(0, 180, 0), 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }

    private void Update()
    {
        if (GameMgr.Instance.gameState == GameState.Playing)
        {
            // With attackInterval 0.3 a scan runs roughly every 0.3 s, and any time past the
            // interval is discarded by resetting to zero.
            intervalCounter += Time.deltaTime;
            if (intervalCounter > attackInterval)
            {
                intervalCounter = 0;
                var fired = AttackCheck();
                // The mover is told only when firing starts or stops, so it stays paused while a
                // target is being shot.
                if (isFiring != fired)
                {
                    isFiring = fired;
                    moveObject.SetPuase(isFiring);
                }
            }

            // AttackCheck clears targetDinosaur on every scan, so turning happens only while the
            // last scan fired.
            if (targetDinosaur != null)
            {
                // Aims 0.6 units above the dinosaur's position, the same offset Attack uses for
                // the bullet direction.
                Vector3 foward = (targetDinosaur.selfTransform.position + Vector3.up * 0.6f - selfTransform.position);
                // The lerp factor is angleSpeed * deltaTime: at 20 and 60 fps that is about 0.33,
                // so the nose moves a third of the way each frame, and Vector3.Lerp clamps larger
                // factors to 1.
                foward = Vector3.Lerp(selfTransform.forward, foward, angleSpeed * Time.deltaTime).normalized;
                // Clamping y limits how far the helicopter pitches down (-0.2) or up (0.5) while
                // tracking.
                foward.y = Mathf.Clamp(foward.y, -0.2f, 0.5f);
                selfTransform.forward = foward;
            }
        }
    }

    void Attack(DinosaurControllerBase dinosaur)
    {
        Vector3 dir = (dinosaur.selfTransform.position + Vector3.up * 0.6f - selfTransform.position);
        MonoSingletonBase<BulletMgr>.Instance.Fire(firePointTransform.position, dir, attack);
    }

    bool AttackCheck()
    {
        // Sweeps a sphere of radius `radius` forward by the same distance against layer mask 4096,
        // and hits are checked in the order the cast returns them.
        int hitCount = Physics.SphereCastNonAlloc(selfTransform.position, radius, selfTransform.forward, attackCheckRaycastHitArr, radius, 4096);
        bool isFind = false;
        targetDinosaur = null;
        if (hitCount > 0)
        {
            for (int i = 0; i < hitCount; i++)
            {
                RaycastHit hit = attackCheckRaycastHitArr[i];
                DinosaurControllerBase dinosaur = hit.transform.GetComponent<DinosaurControllerBase>();
                if (dinosaur != null)
                {
                    // A newly chosen dinosaur resets the count, so a lone dinosaur is shot with
                    // counts 0 through 10, eleven times in all, and is then skipped until another
                    // dinosaur is chosen.
                    if (curDinosaur != dinosaur)
                    {
                        curDinosaur = dinosaur;
                        attackTimes = 0;
                    }
                    else if (curDinosaur == dinosaur && attackTimes > MaxAttackTimes)
                    {
                        continue;
                    }

                    Attack(dinosaur);
                    attackTimes++;
                    targetDinosaur = dinosaur;
                    isFind = true;
                    // At most one bullet is fired per scan.
                    break;
                }
            }
        }

        return isFind;
    }
}
