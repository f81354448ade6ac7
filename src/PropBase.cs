/*
 * Base for props owned by a dinosaur; the default Recycle returns the prop through its owner's
 * dinosaurProp.
 */
using UnityEngine;
public class PropBase : MonoBehaviour
{
    public PropType curPropType;
    public int attack;
    public DinosaurControllerBase selfDinosaur;
    public virtual void Setup(DinosaurControllerBase dinosaur)
    {

    }
    public virtual void Recycle()
    {
        selfDinosaur.dinosaurProp.RecycleProp(this);

    }


}
