/*
 * Holds one entry's data with no behaviour: ids, award id, count, type, condition, weight and
 * counters.
 */
using UnityEngine;

public class DrawDataParam 
{
    public string id;
    public int int_id;
    public string Name;
    public int awardID;
    public int awardCount;
    public int weight;
    public AwardCondition awardCondition;
    public int bestSquence;
    public AwardType awardType;
    public int getTimes;
    public bool getBestAward;
}
