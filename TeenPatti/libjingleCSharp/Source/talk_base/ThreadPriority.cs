/*
 * Three thread priority levels; PRIORITY_NORMAL is 0 and therefore the default.
 */
namespace libjingleCSharp.Source.talk_base
{
    public enum ThreadPriority
    {

        PRIORITY_NORMAL,
        PRIORITY_IDLE,
        PRIORITY_CRITICAL


    }
}
