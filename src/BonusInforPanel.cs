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
}
