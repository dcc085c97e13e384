/*
 * Declares an empty constants class with only a default constructor.
 */
namespace libjingleCSharp.Source.GameCommonTasks
{
    public class GameConstants
    {
        public GameConstants()
        {
        }
    }
}
