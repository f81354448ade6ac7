/*
 * Plain data for one dinosaur: identity, spawn index, colour, difficulty and score scale.
 */
using UnityEngine;

public class DinosaurInfoParam
{
    public int ctlId; //身份Id，避免重复的情况
    public int dinosourId;
    public string nickName;
    public int initialIndex;
    public int colorId;
    public NPCDifficultyType difficultyType;
    public float scoreScale = 1;

}
