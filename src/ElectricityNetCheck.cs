/*
 * Shocks dinosaurs around a laid net for a set time. Setup must run first: it records the owner,
 * loads the duration from BuildSetting and turns checking on. Update then runs Check every
 * checkInterval seconds, which sphere-casts on layer 12 and shocks each dinosaur found other than
 * the owner. When the duration runs out, checking stops and the net recycles.
 */
using UnityEngine;

/// <summary>
/// The electric net laid by the ElectricityNet prop: for electricityNetDuration seconds every other
/// dinosaur inside it is shocked (frozen, and loses score to the owner once per shock).
/// </summary>
public class ElectricityNetCheck : PropBase
{
    public float radius = 6f; //按网的缩放放大
    public float checkInterval = 0.2f;
    RaycastHit[] checkRaycastHitArr = new RaycastHit[10];

    private bool isCheck;
    private float leftTime;
    private float checkCounter;

    public override void Setup(DinosaurControllerBase dinosaur)
    {
        selfDinosaur = dinosaur;
        leftTime = BuildSetting.Instance.electricityNetDuration;
        checkCounter = 0;
        isCheck = true;
        if (!dinosaur.isNpc)
        {
            AudioManager.Instance.PlaySound(SoundName.ElectricityNet);
        }
    }

    private void Update()
    {
        if (!isCheck)
        {
            return;
        }

        float deltaTime = Time.deltaTime;
        checkCounter += deltaTime;
        if (checkCounter >= checkInterval)
        {
            // Leftover time past the interval is dropped, not carried over.
            checkCounter = 0;
            Check();
        }

        leftTime -= deltaTime;
        if (leftTime <= 0)
        {
            isCheck = false;
            Recycle();
        }
    }

    void Check()
    {
        // The radius follows the net's x scale, so radius 6 at scale 2 checks 12.
        float checkRadius = radius * transform.localScale.x;
        // At most ten hits are read per check.
        int length = Physics.SphereCastNonAlloc(transform.position, checkRadius, transform.forward, checkRaycastHitArr, 0.1f, 1 << 12);
        for (int i = 0; i < length; i++)
        {
            DinosaurControllerBase dinosaur = checkRaycastHitArr[i].transform.GetComponent<DinosaurControllerBase>();
            if (dinosaur != null && dinosaur != selfDinosaur)
            {
                dinosaur.dinosaurProp.StartElectricShock(selfDinosaur);
            }
        }
    }
}
