/*
 * Serializable enum naming each UI panel, with Count and None as sentinel values.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum PanelType
{

    MainMenuPanel,
    TopInfoPanel,
    SettingPanel,
    DinosaurPanel,
    NewDinosaurPanel,
    GameOverPanel,
    GameUIPanel,
    MatchPanel,
    MissionPanel,
    DoubleCoinPanel,
    TryConfirmPanel,
    NoAdPanel,
    AllDinosaurPanel,
    DrawPanel,
    GuidePanel,
    TryUsePanel,
    TryStrengthenPanel,
    MissCoinPanel,
    WaitingPanel,

    /// <summary>
    /// Count equals 19, the number of panels listed above it, since they run from 0.
    /// </summary>
    Count,  //面板数量

    /// <summary>
    /// None is pinned at 200 so it stays outside the 0 to Count range.
    /// </summary>
    None = 200      //空面板
}
