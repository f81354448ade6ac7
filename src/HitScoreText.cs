/*
 * Shows a floating score label over a dinosaur. SetData picks the font and sign from the score,
 * pops the label in by scaling it from 0 to 2 and back to 1, and places it at a fixed offset above
 * the dinosaur. UpdateData changes only the text and font. Update keeps easing the label toward
 * that point each frame, except for NPC dinosaurs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using VacuumShaders.CurvedWorld;

public class HitScoreText : MonoBehaviour
{
    public Text scoreTxt;
    public DinosaurControllerBase selfDinosour;

    public Font fontLan;
    public Font fontHong;

    Camera mainCamera;

    /// <summary>
    /// 自身Transform
    /// </summary>
    Transform selfTransform;

    /// <summary>
    /// World offset above the dinosaur, fixed in SetData as body height plus 4 units.
    /// </summary>
    Vector3 height = Vector3.zero;

    public void SetData(DinosaurControllerBase dinosour, int score)
    {
        string text;
        if (score >= 0)
        {
            scoreTxt.font = fontLan;
            text = "+" + score.ToString();
        }
        else
        {
            scoreTxt.font = fontHong;
            // The minus sign is written by hand in front of the absolute value and uses fontHong,
            // while 0 counts as non-negative and shows as +0.
            text = "-" + Mathf.Abs(score).ToString();
        }

        scoreTxt.text = text;
        selfDinosour = dinosour;

        mainCamera = CameraFollow.Instance.selfCamera;
        selfTransform = transform;
        selfTransform.localScale = Vector3.zero;
        Sequence squence = DOTween.Sequence();
        squence.Append(selfTransform.DOScale(2, 0.1f));
        squence.Append(selfTransform.DOScale(1, 0.2f));

        height = Vector3.up * (dinosour.dinosaurMove.GetBodyHeight() + 4f);
        Vector3 targetPos = mainCamera.WorldToViewportPoint(selfDinosour.selfTransform.position + height);
        targetPos.z = 100;
        // Viewport coordinates run from 0 to 1, so scaling to 1080 by 1920 and subtracting half
        // puts the origin at the centre: viewport (0.5, 0.5) becomes (0, 0) and (1, 1) becomes
        // (540, 960).
        targetPos.x = targetPos.x * 1080 - 540;
        targetPos.y = targetPos.y * 1920 - 960;
        selfTransform.position = targetPos;
    }

    public void UpdateData(int score)
    {
        string text;
        if (score >= 0)
        {
            scoreTxt.font = fontLan;
            text = "+" + score.ToString();
        }
        else
        {
            scoreTxt.font = fontHong;
            text = "-" + Mathf.Abs(score).ToString();
        }

        scoreTxt.text = text;
    }

    // Update is called once per frame
    void Update()
    {
        if (selfDinosour == null||selfDinosour.isNpc)
        {
            return;
        }

        Vector3 targetPos = mainCamera.WorldToViewportPoint(selfDinosour.selfTransform.position + height);
        targetPos.z = 100;
        targetPos.x = targetPos.x * 1080 - 540;
        targetPos.y = targetPos.y * 1920 - 960;

        // Closes 20 × deltaTime of the remaining gap each frame, about a third at 60 fps. A frame
        // longer than 0.05 s makes the factor reach 1, and the label snaps into place.
        selfTransform.position = Vector3.Lerp(selfTransform.position, targetPos, 20 * Time.deltaTime);
    }
}
