/*
 * Pre-stream authentication started with JID, server, password and cookie; queries expose
 * completion, authorization, error, captcha challenge and cookie.
 */
using System;
using System.Net.Sockets;

using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Interfaces.XMPP
{
    public interface PreXmppAuth : SaslHandler
    {
        event EventHandler AuthDone;
        void StartPreXmppAuth(Jid jid, TalkSocketAddress server, string pass, string auth_cookie);
        bool IsAuthDone();
        bool IsAuthorized();
        bool HadError();
        /// <summary>
        /// Fully qualified because this namespace's own SocketError enum would otherwise be the one
        /// this name resolves to.
        /// </summary>
        System.Net.Sockets.SocketError GetError();
        CaptchaChallenge GetCaptchaChallenge();
        string GetAuthCookie();
    }
}
