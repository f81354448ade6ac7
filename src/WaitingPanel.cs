/*
 * A spinner panel: Show spins imgQuan one full turn every 0.7 s without end, and Hide kills that
 * tween.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WaitingPanel: BasePanel
{
    public Image imgQuan;
    public TextMeshProUGUI tips;
    public override void Init()
    {
        base.Init();
    }
    public override void Hide()
    {
        base.Hide();
        imgQuan.transform.DOKill();
    }
    public override void Show()
    {
        base.Show();
        // Resetting first makes every spin start from upright.
        imgQuan.transform.eulerAngles = Vector3.zero;
        imgQuan.transform.DOLocalRotate(new Vector3(0,0,360), 0.7f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }
}
