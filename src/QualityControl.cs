/*
 * Shows its GameObject only while the player's quality setting is at or above showQuality. It
 * applies the current setting in Start and follows later changes through QualityOnChange.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

public class QualityControl : MonoBehaviour
{
    public DevicesQualityLevel showQuality = DevicesQualityLevel.Mid;

    void Start()
    {
        ChangeQuality(SingletonBase<SettingData>.Instance.PlayerSettingQualityLevel);
        SingletonBase<SettingData>.Instance.QualityOnChange += ChangeQuality;
    }

    void OnDestroy()
    {
        // Deactivation does not unsubscribe, so a hidden object can be shown again; only
        // destruction ends the subscription.
        SingletonBase<SettingData>.Instance.QualityOnChange -= ChangeQuality;
    }

    void ChangeQuality(DevicesQualityLevel newQuality)
    {
        if (newQuality >= showQuality)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
