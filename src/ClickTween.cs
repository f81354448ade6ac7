/*
 * Extends the UI Button with press feedback: pointer down enlarges the object and darkens every
 * child graphic, and pointer up scales it back and restores each graphic's color recorded in
 * Start, so Start must run before any press.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickTween : Button
{
    private GraphicParam[] graphicParams;

    protected override void Start()
    {
        // Includes graphics on this object itself; colors captured here become the restore
        // targets, so color changes made later elsewhere are overwritten on release.
        MaskableGraphic[] graphics = gameObject.GetComponentsInChildren<MaskableGraphic>();
        graphicParams = new GraphicParam[graphics.Length];
        for (int i = 0; i < graphics.Length; ++i)
        {
            graphicParams[i] = new GraphicParam
            {
                graphic = graphics[i],
                originalColor = graphics[i].color
            };
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        // Stops the running press scale tween so it cannot keep pulling against the shrink.
        gameObject.transform.DOKill();
        gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.12f).SetEase(Ease.InSine);

        for (int i = 0; i < graphicParams.Length; ++i)
        {
            graphicParams[i].graphic.DOKill();
            graphicParams[i].graphic.DOColor(graphicParams[i].originalColor, 0.2f);
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        gameObject.transform.DOScale(new Vector3(1.16f, 1.16f, 1f), 0.17f).SetEase(Ease.OutSine);

        for (int i = 0; i < graphicParams.Length; ++i)
        {
            graphicParams[i].graphic.DOKill();
            // RGB is scaled to 80% and alpha forced to 1, so (1, 0.5, 0.25, 0.6) becomes (0.8,
            // 0.4, 0.2, 1).
            Color tempColor = new Color(graphicParams[i].originalColor.r * 0.8f, graphicParams[i].originalColor.g * 0.8f, graphicParams[i].originalColor.b * 0.8f, 1.0f);
            graphicParams[i].graphic.DOColor(tempColor, 0.2f);
        }
    }
}
