using UnityEngine;

/// <summary>
/// Base of every screen that UIMgr creates: Show and Hide only turn the panel on and off, so Hide
/// may run twice.
/// </summary>
public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// Runs once, right after UIMgr creates the panel.
    /// </summary>
    public virtual void Init()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Panels that take no parameter show as with Show().
    /// </summary>
    public virtual void Show(object param)
    {
        Show();
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
