using System.Collections;
using UnityEngine;

/// <summary>
/// A bomb dropped by the Bomb prop: after delayTime it blows up, taking score from the other
/// dinosaurs in reach for its owner and hitting the objects around.
/// </summary>
public class Bomb : PropBase
{
    public float delayTime = 1.5f;
    public float radius = 8f;
    RaycastHit[] attackCheckRaycastHitArr = new RaycastHit[20];

    public override void Setup(DinosaurControllerBase dinosaur)
    {
        selfDinosaur = dinosaur;
        StartCoroutine(IEPlay());
    }

    IEnumerator IEPlay()
    {
        yield return new WaitForSeconds(delayTime);
        if (GameMgr.Instance.gameState != GameState.Playing)
        {
            Recycle();
            yield break;
        }
        Explode();
    }

    void Explode()
    {
        Vector3 pos = transform.position;
        GamePSPool.Instance.PlayPS(new GamePSParam("BombExplosion", 2f, pos));
        // The reach grows with the owner's body, on the dinosaur layer 12 and the object layer 0.
        float checkRadius = radius * selfDinosaur.dinosaurMove.bodyScale;
        int length = Physics.SphereCastNonAlloc(pos, checkRadius, transform.forward, attackCheckRaycastHitArr, 0.1f, (1 << 12) | (1 << 0));
        for (int i = 0; i < length; i++)
        {
            RaycastHit hit = attackCheckRaycastHitArr[i];
            if (hit.collider.CompareTag("Player"))
            {
                DinosaurControllerBase dinosaur = hit.transform.GetComponent<DinosaurControllerBase>();
                if (dinosaur != null && dinosaur != selfDinosaur)
                {
                    dinosaur.dinosaurProp.BeBombAttack(selfDinosaur);
                }
            }
            else if (hit.collider.CompareTag("Obstacle"))
            {
                PlanetObjBase obstacle = hit.transform.GetComponent<PlanetObjBase>();
                if (obstacle != null)
                {
                    obstacle.BeHitByProp(this);
                }
            }
        }

        if (!selfDinosaur.isNpc)
        {
            AudioManager.Instance.PlaySound(SoundName.Explosion);
        }
        Recycle();
    }
}
