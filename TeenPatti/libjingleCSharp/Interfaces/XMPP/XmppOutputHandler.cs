/*
 * Outbound side of the engine: writes bytes, starts TLS and closes the connection.
 */
namespace libjingleCSharp.Interfaces.XMPP
{
    public interface XmppOutputHandler
    {
        void WriteOutput(byte[] bytes, int len);

	    void StartTls(string domainname);

	    void CloseConnection();
    }
}
