/// <summary>
/// Plain holder for two grid counts, width and height, stored without validation.
/// </summary>
public class ModelGrid
{
    public int widthCount;
    public int heightCount;
    public ModelGrid(int w, int h)
    {
        widthCount = w;
        heightCount = h;
    }
}
