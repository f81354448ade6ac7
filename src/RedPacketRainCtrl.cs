using System.Collections;
using UnityEngine;

/// <summary>
/// The red-packet rain page: opened after the rain's ad (isPlayRedPacketRain), the rain is counted for
/// its task and falls for rainTime seconds, then the page closes and the main screen's top panel comes back.
/// </summary>
public class RedPacketRainCtrl : MonoBehaviour
{
    [Header("红包雨持续时间")]
    public float rainTime = 5f;

    private void OnEnable()
    {
        if (GlobalVariableInfor.isPlayRedPacketRain)
        {
            GlobalVariableInfor.isPlayRedPacketRain = false;
            PlayerPrefs.SetInt(GlobalVariableInfor.OpenRedPacketRainNumber, GlobalVariableInfor.GetOpenRedPacketRainNumber() + 1);
            StartCoroutine(PlayRain());
        }
    }

    IEnumerator PlayRain()
    {
        yield return new WaitForSeconds(rainTime);
        gameObject.SetActive(false);
        FindObjectOfType<MainSceneManager>().HideObj();
    }
}
