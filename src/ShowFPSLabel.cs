/*
 * Copies FPSCheck.Instance.curFPS into the label every 11th frame, so an FPSCheck must already
 * exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFPSLabel : MonoBehaviour
{
    public Text fpsText;
    int counter = 0;
    void Update()
    {
        counter++;
        if(counter > 10)
        {
            counter = 0;
            fpsText.text = FPSCheck.Instance.curFPS.ToString();
        }
    }
}
