/*
 * Drives a missile prop that drops from height 30 onto its spot, shows a range effect, waits
 * delayTime seconds and then explodes. The explosion plays an effect and hands itself to each
 * player dinosaur and obstacle in the hits it gathers within radius. Setup starts that sequence
 * and raises the range effect with the dinosaur level. SetMoveup instead flies the missile up to
 * height 30 and recycles it. Both return the prop through the owning dinosaur's dinosaurProp, so
 * selfDinosaur is set first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class Missile : PropBase
{
    public GameObject rangeGO;
    public GameObject missileGO;
    public float delayTime = 3f;

    RaycastHit[] attackCheckRaycastHitArr = new RaycastHit[20];

    public float radius = 17f;
    public float moveupTime = 0.2f;

    public void SetMoveup(DinosaurControllerBase dinosaur)
    {
        selfDinosaur = dinosaur;
        rangeGO.SetActive(false);
        missileGO.transform.up = Vector3.up;
        transform.DOMoveY(30, moveupTime).OnComplete(()=> {
            selfDinosaur.dinosaurProp.RecycleProp(this);
        });
    }
    public override void Setup(DinosaurControllerBase dinosaur)
    {
        selfDinosaur = dinosaur;

        rangeGO.SetActive(false);
        // The level is scaled to 0–1 over 45 levels, so the range effect sits 4 units up at level
        // 0 and 12 at level 45 or higher; at level 9 it is 0.2 * 8 + 4 = 5.6.
        float dinoLevelFactor = Mathf.Clamp01((float)CharacterMgr.Instance.DinasourLevel / 45);
        float addHeight = dinoLevelFactor * 8 + 4;

        Vector3 addHeightPos = Vector3.zero;
        addHeightPos.y = addHeight;
        rangeGO.transform.localPosition = addHeightPos;

        // Points the model down for the drop; SetMoveup points it up instead.
        missileGO.transform.up = Vector3.down;
        StartCoroutine(IEPlay());
    }

    IEnumerator IEPlay()
    {
        // The placed position is kept as the landing point before the object is lifted to height
        // 30.
        Vector3 pos = transform.position;
        Vector3 fromPos = pos;
        fromPos.y = 30;
        transform.position = fromPos;
        // The drop takes 0.3 s after a 0.1 s delay, and the range effect only starts once it has
        // finished.
        var tween = transform.DOMove(pos, 0.3f).SetDelay(0.1f);
        yield return tween.WaitForCompletion();

        rangeGO.SetActive(true);
        rangeGO.GetComponent<ParticleSystem>().Play();

        yield return new WaitForSeconds(delayTime);

        Explode();
    }

    void Explode()
    {
        GamePSParam param = new GamePSParam("MoGuYun", 2f, transform.position);
        GamePSPool.Instance.PlayPS(param);
        // A cast distance of 0.1 makes this close to an overlap of the radius sphere; mask 4097
        // covers layers 0 and 12, and at most 20 hits are handled.
        int length = Physics.SphereCastNonAlloc(transform.position, radius, transform.forward, attackCheckRaycastHitArr, 0.1f, 4097);
        if (length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                RaycastHit hit = attackCheckRaycastHitArr[i];
                if (hit.collider.CompareTag("Player"))
                {
                    DinosaurControllerBase dinosaur = hit.transform.GetComponent<DinosaurControllerBase>();
                    if (dinosaur != null)
                    {
                        dinosaur.dinosaurProp.BeMissileAttack(this);
                    }
                }
                else if (hit.collider.CompareTag("Obstacle"))
                {
                    PlanetObjBase obstacle = hit.transform.GetComponent<PlanetObjBase>();
                    obstacle.BeHitByProp(this);
                }
            }
        }

        Recycle();
        // The explosion sound plays only when the owning dinosaur is not an NPC.
        if (!selfDinosaur.isNpc)
        {
            AudioManager.Instance.PlaySound(SoundName.Missile);
        }
    }
}
