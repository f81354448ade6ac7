// Stand-in for More Effective Coroutines (MEC): the game only imports the namespace, so its runner class stands empty.
namespace MEC
{
    public class Timing { }
}
