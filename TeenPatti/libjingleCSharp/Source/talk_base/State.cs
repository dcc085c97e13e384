/*
 * Connection states returned by AsyncPacketSocket.GetState; STATE_CLOSED, being 0, is the default.
 */
namespace libjingleCSharp.Source.talk_base
{
    public enum State
    {

        STATE_CLOSED,
        STATE_BINDING,
        STATE_BOUND,
        STATE_CONNECTING,
        STATE_CONNECTED



    }
}
