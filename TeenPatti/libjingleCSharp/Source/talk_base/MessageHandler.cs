/*
 * Contract for objects that accept a Message through one OnMessage callback.
 */
namespace libjingleCSharp.Source.talk_base
{
    public interface MessageHandler
    {
        void OnMessage(Message pmsg);
    };
}
