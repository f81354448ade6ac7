using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily bonus page; its sample winner rows (PlayerBonusItem) record here the avatars and names
/// already taken, so no two rows show the same one.
/// </summary>
public class BonusInforPanel : MonoBehaviour
{
    public static List<int> SpriteIdList = new List<int>();
    public static List<string> nameList = new List<string>();

    private void OnEnable()
    {
        // The rows destroy themselves on hide, so each showing makes them anew, nothing taken yet; a new
        // row reads in its Awake whether to draw today's winners, so the day's flag is set right after.
        SpriteIdList.Clear();
        nameList.Clear();
        Instantiate(Resources.Load<GameObject>("PlayerBonusItem"), transform);
        PlayerPrefs.SetInt(GlobalVariableInfor.GetCumulativeDays() + GlobalVariableInfor.RefreshBonusInfor, 1);
    }

    public void BackButtonOnClick()
    {
        gameObject.SetActive(false);
    }
}
