// The start program: does the host's part (registers the scenes, steps frames, takes typed commands).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
