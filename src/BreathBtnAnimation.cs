/*
 * Pulses this object's scale with DOTween: it grows to scale over bigTime, then returns to one
 * over smallTime. Start begins it when isPlayAwake is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BreathBtnAnimation : MonoBehaviour
{
    //放缩比例
    public float scale = 1.4f;

    //放缩时间(大)
    public float bigTime = 0.4f;

    //放缩时间(小)
    public float smallTime = 0.5f;

    //启动时执行呼吸动画
    public bool isPlayAwake = true;

    Sequence seq = null;

    void Start()
    {
        if (isPlayAwake)
            Play();
    }

    public void Play()
    {
        seq = DOTween.Sequence();

        seq.Append(transform.DOScale(new Vector3(scale, scale, scale), bigTime));
        seq.Append(transform.DOScale(Vector3.one, smallTime));

        // Minus one loops means the pulse repeats without end.
        seq.SetLoops(-1);
    }
}
