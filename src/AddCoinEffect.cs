/*
 * Shows a "+N" coin bar that grows, rises and fades out, through one shared instance reached via
 * Instance. PlayCoinAdd writes the amount and starts a coroutine. The coroutine field acts as a
 * busy flag, so calls made during a run only change the text.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AddCoinEffect : MonoBehaviour
{
    public static AddCoinEffect Instance;

    public Transform itemBarTransform;

    public Text coinText;
    public Image bgImg;
    public Image coinImg;

    Coroutine coroutine;

    void Awake()
    {
        Instance = this;
        itemBarTransform.gameObject.SetActive(false);
    }

    public void PlayCoinAdd(int count)
    {
        coinText.text = "+" + count.ToString();
        if (coroutine != null)
        {
            // A run is already under way: it shows the new amount, but its timing is not
            // restarted.
            return;
        }
        coroutine = StartCoroutine(IEPlay());
    }

    IEnumerator IEPlay()
    {
        Color color = new Color(1, 1, 1, 1);

        coinText.color = color;
        bgImg.color = color;
        coinImg.color = color;

        itemBarTransform.gameObject.SetActive(true);
        itemBarTransform.localPosition = new Vector3(0,-200,0);
        itemBarTransform.localScale = new Vector3(1,0.3f,1);

        Sequence seq = DOTween.Sequence();
        seq.Append(itemBarTransform.DOScale(1, 0.2f));
        seq.Append(itemBarTransform.DOLocalMoveY(200, 0.8f));
        // One second covers the 0.2 s scale plus the 0.8 s rise before the fade begins.
        yield return new WaitForSeconds(1);
        DOTween.To(val =>
        {
          
            Color curColor = new Color(1, 1, 1, val);

            coinText.color = curColor;
            bgImg.color = curColor;
            coinImg.color = curColor;
        }, 1, 0, 0.8f);

        // Waits out the 0.8 s alpha tween from 1 to 0 before hiding the bar and clearing the busy
        // flag.
        yield return new WaitForSeconds(0.8f);

        itemBarTransform.gameObject.SetActive(false);
        coroutine = null;
    }
}
