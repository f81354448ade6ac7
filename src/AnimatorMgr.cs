using UnityEngine;

/// <summary>
/// Drives the Animator of a dinosaur model. The attack clip's hit event comes once per loop of the
/// clip, at attackEventTime scaled by the play speed, and goes on to DinosaurMove.AttackEvent.
/// </summary>
public class AnimatorMgr : MonoBehaviour
{
    public Animator animator;
    public float attackEventTime = 0.85f; //攻击动画命中事件的时间

    private DinosaurMove dinosaurMove;
    private float playSpeed = 1;
    private bool isAttack;
    private bool isPause;
    private float attackCounter;

    public void Init()
    {
        dinosaurMove = GetComponentInParent<DinosaurMove>();
        isPause = false;
        SetPlaySpeed(1);
        Idle();
    }

    public void SetPlaySpeed(float speed)
    {
        playSpeed = speed;
        if (!isPause)
        {
            animator.speed = speed;
        }
    }

    public void Idle()
    {
        isAttack = false;
        animator.SetBool("Move", false);
        animator.SetBool("Attack", false);
    }

    public void StartMove()
    {
        animator.SetBool("Move", true);
    }

    /// <summary>
    /// Called again on every target check while attacking; the clip keeps looping, so the hit
    /// timer is not restarted.
    /// </summary>
    public void Attack()
    {
        if (isAttack)
        {
            return;
        }
        isAttack = true;
        attackCounter = 0;
        animator.SetBool("Attack", true);
    }

    public void BackToMove()
    {
        isAttack = false;
        animator.SetBool("Attack", false);
    }

    public void GamePause(bool isPause)
    {
        this.isPause = isPause;
        animator.speed = isPause ? 0 : playSpeed;
    }

    public void Yell()
    {
        animator.SetTrigger("Yell");
    }

    /// <summary>
    /// 攻击动画的事件
    /// </summary>
    public void AttackEvent()
    {
        dinosaurMove.AttackEvent();
    }

    private void Update()
    {
        if (!isAttack || isPause)
        {
            return;
        }

        attackCounter += Time.deltaTime * playSpeed;
        if (attackCounter >= attackEventTime)
        {
            attackCounter -= attackEventTime;
            AttackEvent();
        }
    }
}
