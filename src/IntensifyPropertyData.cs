/// <summary>
/// Looks up the coin cost and upgrade value for one upgrade type at one level in the
/// IntensifyPropertyData table.
/// </summary>
public class IntensifyPropertyData : ICSVData<IntensifyPropertyData>
{
    public IntensifyPropertyData() : base()
    {
        InitData("IntensifyPropertyData");
    }


    public void GetCoinAndProperty(int typeId, int lvl, out int coin, out float property)
    {
        // Both outputs stay 0 when no row matches. The scan compares cell text with the decimal
        // strings of typeId and lvl, so typeId 2 and lvl 3 match only cells reading exactly "2"
        // and "3", and the last matching row wins.
        coin = 0;
        property = 0;

        int maxRow = GetDataRow();
        string typeIdStr = typeId.ToString();
        string lvlStr = lvl.ToString();

        for(int i =1; i <= maxRow; ++i)
        {
            if( GetProperty("TypeId", i) == typeIdStr
                && GetProperty("Level", i) == lvlStr)
            {
                coin = GetPropertyToInt("Coin", i);
                property = GetPropertyToFloat("Intensify", i);
            }
        }
    }
}
