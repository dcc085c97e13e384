/*
 * Returns the calling thread's TalkThread, making an unstarted one if needed.
 */
namespace libjingleCSharp.Source.talk_base
{
    public static class ThreadManager
    {
        public static TalkThread CurrentThread()
        {
            return TalkThread.Current();
        }
    }
}
