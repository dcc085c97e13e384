/*
 * Socket factory that can also Wait, given cms and a process_io flag, and be woken.
 */
using libjingle.Source.talk_base;
using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Interfaces.talk_base
{
    public interface TalkSocketServer : SocketFactory
    {
        bool Wait(int cms, bool process_io);

        void WakeUp();
    }
}
