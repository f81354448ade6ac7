using System.Collections.Generic;

/// <summary>
/// Saved draw state: crowns to spend and the ids of best awards already won.
/// </summary>
public class DrawParam
{
    public int crown;
    public List<int> bestAwards = new List<int>();
}
