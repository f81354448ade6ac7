/*
 * Fire places a pooled bullet, points it along dir and activates it. Each frame, Update moves it
 * one step and sphere-casts that step for dinosaurs. A hit, or lifeTime running out, sends it back
 * to BulletMgr, and clearing isFire stops all movement until the next Fire.
 */
using UnityEngine;

/// <summary>
/// A bullet fired by a helicopter through BulletMgr: it flies straight and takes attack score from
/// the first dinosaur it meets, unless that one is shielded.
/// </summary>
public class TankBullet : MonoBehaviour
{
    public float speed = 40f;
    public float lifeTime = 2f;
    public float radius = 1f;
    /// <summary>
    /// Each cast can report at most four hits, so any further hits in that frame are dropped.
    /// </summary>
    RaycastHit[] hitArr = new RaycastHit[4];

    private Vector3 direction;
    private int attack;
    private float leftTime;
    private bool isFire;

    public void Fire(Vector3 startPos, Vector3 dir, int attack)
    {
        transform.position = startPos;
        direction = dir.normalized;
        transform.forward = direction;
        this.attack = attack;
        leftTime = lifeTime;
        isFire = true;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        if (!isFire)
        {
            return;
        }

        float distance = speed * Time.deltaTime;
        transform.position += direction * distance;
        // The cast starts from the already-moved position and reaches distance further ahead, so
        // it tests the coming step; the mask limits hits to layer 12.
        int length = Physics.SphereCastNonAlloc(transform.position, radius, direction, hitArr, distance, 1 << 12);
        for (int i = 0; i < length; i++)
        {
            DinosaurControllerBase dinosaur = hitArr[i].transform.GetComponent<DinosaurControllerBase>();
            if (dinosaur != null)
            {
                Hit(dinosaur);
                return;
            }
        }

        leftTime -= Time.deltaTime;
        if (leftTime <= 0)
        {
            Recycle();
        }
    }

    void Hit(DinosaurControllerBase dinosaur)
    {
        if (!dinosaur.dinosaurProp.isShield)
        {
            dinosaur.SubAttackByProp(attack);
        }
        GamePSPool.Instance.PlayPS(new GamePSParam("TX_Attack01", 1, transform.position));
        Recycle();
    }

    void Recycle()
    {
        isFire = false;
        MonoSingletonBase<BulletMgr>.Instance.Recycle(this);
    }
}
