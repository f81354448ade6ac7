/// <summary>
/// The six segments of the lottery wheel, in wheel order; the value is the segment index.
/// </summary>
public enum E_LotteryCardId
{
    TwoHundredDebris,
    AirPodsDebris,
    HonourDebris,
    OneHundredDebris,
    iPhone11ProDebris,
    JingDongCardDebris,
}
