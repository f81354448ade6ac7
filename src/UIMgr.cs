using UnityEngine;

/// <summary>
/// Creates every panel of PanelType under "UICanvas" and shows or hides them by type.
/// </summary>
public static class UIMgr
{
    /// <summary>
    /// One HTML colour per participant colour id (DinosaurInfoParam.colorId, 0 to 9).
    /// </summary>
    public static string[] npcColors = new string[]
    {
        "#FF5A5A", "#FF9F2E", "#FFE03A", "#8BE04E", "#2ED3A0",
        "#3EC5FF", "#4A7BFF", "#A46BFF", "#FF6BD5", "#B0B0B0",
    };

    /// <summary>
    /// IO atlas base names of the label backgrounds by colour id; the match slot adds "2" to the
    /// name for its larger version.
    /// </summary>
    public static string[] MatchItemBgs = new string[]
    {
        "bg-hong", "bg-cheng", "bg-huang", "bg-lv", "bg-qing",
        "bg-lan", "bg-shenlan", "bg-zi", "bg-fen", "bg-hui",
    };

    /// <summary>
    /// Camera that renders the canvas; screen points are turned into UI positions with it.
    /// </summary>
    public static Camera uiCarmera;

    private static Transform uiCanvas;
    private static BasePanel[] panels;

    public static void Init()
    {
        uiCanvas = GameObject.Find("UICanvas").transform;
        uiCarmera = uiCanvas.GetComponent<Canvas>().worldCamera;
    }

    /// <summary>
    /// Panels are created and initialised in PanelType order, so TopInfoPanel is ready before
    /// GameUIPanel; each starts hidden.
    /// </summary>
    public static void InitAllPanel()
    {
        panels = new BasePanel[(int)PanelType.Count];
        for (int i = 0; i < panels.Length; i++)
        {
            string panelName = ((PanelType)i).ToString();
            GameObject go = MonoSingletonBase<ResourcesManager>.Instance.LoadUIItem(panelName);
            go.transform.SetParent(uiCanvas, false);
            panels[i] = go.GetComponent<BasePanel>();
            panels[i].Init();
            go.SetActive(false);
        }
    }

    public static void ShowPanel(PanelType panelType)
    {
        panels[(int)panelType].Show();
    }

    public static void ShowPanel(PanelType panelType, object param)
    {
        panels[(int)panelType].Show(param);
    }

    public static void HidePanel(PanelType panelType)
    {
        panels[(int)panelType].Hide();
    }
}
