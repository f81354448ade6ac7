/*
 * Spawns tank bullets from the "GamePSPool" spawn pool and returns them to it; Init must run
 * before Fire or Recycle, because both use the pool that Init looks up.
 */
using PathologicalGames;
using UnityEngine;

public class BulletMgr : MonoSingletonBase<BulletMgr>
{
    private SpawnPool pool;

    public override void Init()
    {
        pool = PoolManager.Pools["GamePSPool"];
    }

    public void Fire(Vector3 startPos, Vector3 dir, int attack)
    {
        Transform bulletTransform = pool.Spawn("TankBullet");
        bulletTransform.GetComponent<TankBullet>().Fire(startPos, dir, attack);
    }

    public void Recycle(TankBullet bullet)
    {
        bullet.transform.SetParent(pool.transform);
        bullet.gameObject.SetActive(false);
        pool.Despawn(bullet.transform);
    }
}
