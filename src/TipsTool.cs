using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating message on top of the UI: it rises for 1.5 s and then hides; a new tip replaces the
/// one still showing.
/// </summary>
public class TipsTool : MonoSingletonBase<TipsTool>
{
    private Text tipText;

    public void ShowTip(string tip)
    {
        if (tipText == null)
        {
            GameObject go = new GameObject("TipText");
            go.transform.SetParent(GameObject.Find("UICanvas").transform, false);
            tipText = go.AddComponent<Text>();
        }
        tipText.text = tip;
        tipText.gameObject.SetActive(true);
        tipText.transform.SetAsLastSibling();
        tipText.transform.DOKill();
        tipText.transform.localPosition = Vector3.zero;
        tipText.transform.DOLocalMoveY(150, 1.5f).OnComplete(() =>
        {
            tipText.gameObject.SetActive(false);
        });
    }
}
