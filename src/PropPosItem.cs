/*
 * Turns its label image so it points against the given direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropPosItem : MonoBehaviour
{
    public Image imgLabel;

    public void SetData(Vector3 direction)
    {
        imgLabel.transform.up = -direction;
    }
}
