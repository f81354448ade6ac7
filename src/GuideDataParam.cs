using System.Collections.Generic;

/// <summary>
/// Saved guide progress: finished step ids and finished series ids (step id / 100).
/// </summary>
public class GuideDataParam
{
    public List<int> GuideFinishIds = new List<int>();
    public List<int> GuideSeriesFinishIds = new List<int>();
}
