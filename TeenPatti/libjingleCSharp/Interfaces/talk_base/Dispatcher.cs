using System;

using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Interfaces.talk_base
{
    /// <summary>
    /// A Dispatcher is a device that can multiple the listening states between
    /// different sockets and report when those events happen.
    /// </summary>
    public interface Dispatcher
    {
        uint GetRequestedEvents();

        void OnPreEvent(uint ff);

        /// <summary>
        /// Unlike OnPreEvent, this callback also receives an err code alongside the ff bits.
        /// </summary>
        void OnEvent(uint ff, int err);

        IntPtr GetWSAEvent();

        UIntPtr GetSocket();

        bool CheckSignalClose();
    }
}
