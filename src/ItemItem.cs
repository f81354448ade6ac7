/*
 * One slot of a rolling prop picker. Init maps an index to a prop type and loads its sprite from
 * the IO atlas. UpdateIcon fades the icon by its horizontal distance from the centre, and DoneRoll
 * pulses it when the roll stops.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class ItemItem : MonoBehaviour
{
    /// <summary>
    /// 道具图标
    /// </summary>
    public Image itemIcon;

    /// <summary>
    /// 道具类型标识
    /// </summary>
    public PropType propType;

    public void Init(int index)
    {
        // The int is cast with no range check, so any value outside the named cases gets the
        // default sprite from GetItemByType.
        propType = (PropType)index;
        string itemName = GetItemByType(propType);
        itemIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.IO, itemName);
        itemIcon.SetNativeSize();
    }

    /// <summary>
    /// 更新道具透明度
    /// </summary>
    public void UpdateIcon()
    {
        // Alpha falls linearly to zero at 300 units from the centre: x = 0 gives 1, x = ±150 gives
        // 0.5, and |x| ≥ 300 gives 0.
        float alpha = Mathf.Clamp01(1 - Mathf.Abs(transform.localPosition.x) / 300);

        Color color = itemIcon.color;
        itemIcon.color = new Color(color.r, color.g, color.b, alpha);
    }

    /// <summary>
    /// 转动完成
    /// </summary>
    public void DoneRoll()
    {
        Sequence squence = DOTween.Sequence();
        squence.Append(itemIcon.transform.DOScale(new Vector3(1.35f, 1.35f, 1), 0.1f));

        squence.Append(itemIcon.transform.DOScale(Vector3.one, 0.3f));
    }


    public string GetItemByType(PropType propType)
    {
        switch (propType)
        {
            case PropType.Bomb:
                return "icon-zd";
            case PropType.ElectricityNet:
                return "icon-dianwang";
            case PropType.FlyShoe:
                return "icon-feixie";
            case PropType.Missile:
                return "icon-daodan";
            case PropType.Shield:
                return "icon-hudun";
            default:
                return "icon-zd";
        }
    }
}
