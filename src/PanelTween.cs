/*
 * Plays an entry animation each time the object is enabled, fading its CanvasGroup from 0 to 1
 * while it scales up to 1.08 and settles back to 1.
 */
using DG.Tweening;
using UnityEngine;

public class PanelTween : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            // Gives OnEnable and OnDisable a group to fade.
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    private void OnEnable()
    {
        canvasGroup.alpha = 0f;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(new Vector3(1.08f, 1.08f, 1f), 0.25f).SetEase(Ease.OutSine));
        sequence.Append(transform.DOScale(new Vector3(1f, 1f, 1f), 0.18f).SetEase(Ease.InSine));
        // Runs alongside the 0.43 s scale sequence and ends slightly before it.
        canvasGroup.DOFade(1.0f, 0.38f).SetEase(Ease.OutSine);
    }

    private void OnDisable()
    {
        canvasGroup.alpha = 0f;
    }
}
