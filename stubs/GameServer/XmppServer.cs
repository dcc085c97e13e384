// Stand-in of the game's server: a plain XMPP server on 127.0.0.1. It accepts the client's login (the
// handshake of the game's XmppLoginTask: stream header, the PLAIN auth in the game's wrapper, SASL
// success with the full JID; no features, no bind), answers every IQ get/set (pings included) with a
// result carrying the same id and the reply file named after the query's namespace (':' as '_') from
// the replies folder, else an empty query (a reply file holding an <error> element: an error carrying it); passes a <message> on to the connected client it is
// addressed to, and sends pushed lines to the connected clients. It has no game rules of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace GameServer
{
    public class XmppServer
    {
        private readonly string repliesDir_;
        private TcpListener listener_;
        private readonly List<Client> clients_ = new List<Client>();
        private int nextStreamId_ = 0;

        // Each stanza received, before it is answered.
        public event Action<string> StanzaReceived;

        // The port listened on (a free one when 0 was given).
        public int Port { get; private set; }

        public XmppServer(int port, string repliesDir)
        {
            Port = port;
            repliesDir_ = repliesDir;
        }

        public void Start()
        {
            listener_ = new TcpListener(IPAddress.Loopback, Port);
            listener_.Start();
            Port = ((IPEndPoint)listener_.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener_.Stop();
            foreach (Client client in Clients())
            {
                client.Close();
            }
        }

        // Sends a stanza to every logged-in client, as a push of the server.
        public void Push(string stanza)
        {
            foreach (Client client in Clients())
            {
                client.Send(stanza);
            }
        }

        private Client[] Clients()
        {
            lock (clients_)
            {
                return clients_.ToArray();
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    Client client = new Client(this, listener_.AcceptTcpClient());
                    new Thread(client.Run) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // stopped
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private class Client
        {
            private readonly XmppServer server_;
            private readonly TcpClient tcp_;
            private readonly NetworkStream stream_;
            private string domain_;
            private string jid_;

            public Client(XmppServer server, TcpClient tcp)
            {
                server_ = server;
                tcp_ = tcp;
                stream_ = tcp.GetStream();
            }

            public void Run()
            {
                try
                {
                    XmlReader reader = XmlReader.Create(stream_, new XmlReaderSettings { IgnoreWhitespace = true });
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Depth == 0)
                        {
                            // the client's stream header: ours goes back, without features
                            domain_ = reader.GetAttribute("to") ?? "localhost";
                            Send("<stream:stream xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' id='"
                                 + Interlocked.Increment(ref server_.nextStreamId_) + "' from='" + Escape(domain_) + "' version='1.0'>");
                        }
                        else if (reader.NodeType == XmlNodeType.Element)
                        {
                            XElement stanza;
                            using (XmlReader subtree = reader.ReadSubtree())
                            {
                                stanza = XElement.Load(subtree);
                            }
                            Handle(stanza);
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == 0)
                        {
                            break;  // </stream:stream>
                        }
                    }
                }
                catch (Exception e) when (e is IOException || e is XmlException || e is ObjectDisposedException)
                {
                    // the connection is gone
                }
                Close();
            }

            private void Handle(XElement stanza)
            {
                if (server_.StanzaReceived != null)
                    server_.StanzaReceived(stanza.ToString(SaveOptions.DisableFormatting));

                if (jid_ == null)
                {
                    Login(stanza);
                }
                else if (stanza.Name.LocalName == "iq")
                {
                    string type = (string)stanza.Attribute("type");
                    if (type == "get" || type == "set")
                        Send(Result(stanza));
                }
                else if (stanza.Name.LocalName == "message")
                {
                    string to = (string)stanza.Attribute("to");
                    Client other = server_.Clients().FirstOrDefault(c => c != this && to != null && (c.jid_ == to || c.jid_.StartsWith(to + "/")));
                    if (other != null)
                    {
                        stanza.SetAttributeValue("from", jid_);
                        other.Send(stanza.ToString(SaveOptions.DisableFormatting));
                    }
                }
            }

            // The first stanza is the login: <auth mechanism='PLAIN'> (base64 of "\0user\0password") and <resource> in the game's wrapper.
            private void Login(XElement stanza)
            {
                string user = "user";
                XElement auth = stanza.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == "auth" && (string)e.Attribute("mechanism") == "PLAIN");
                if (auth != null)
                {
                    string[] parts = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Value.Trim())).Split('\0');
                    if (parts.Length > 1 && parts[1].Length > 0)
                        user = parts[1];
                }
                XElement resource = stanza.Descendants().FirstOrDefault(e => e.Name.LocalName == "resource");
                jid_ = user + "@" + domain_ + (resource != null && resource.Value.Length > 0 ? "/" + resource.Value : string.Empty);

                Send("<success xmlns='urn:ietf:params:xml:ns:xmpp-sasl'><jid>" + Escape(jid_) + "</jid></success>");
                lock (server_.clients_)
                {
                    server_.clients_.Add(this);
                }
            }

            // <iq type='result'> with the same id, from whom it was sent to, carrying the reply file of the query's namespace.
            // A reply file holding an <error> element makes it an <iq type='error'> carrying the request's query and that error.
            private string Result(XElement iq)
            {
                string payload = null;
                XElement query = iq.Elements().FirstOrDefault();
                if (query != null)
                {
                    string ns = query.Name.NamespaceName;
                    string file = (server_.repliesDir_ == null) ? null : Path.Combine(server_.repliesDir_, ns.Replace(':', '_'));
                    if (file != null && File.Exists(file))
                        payload = File.ReadAllText(file).Trim();
                    else
                        payload = "<" + query.Name.LocalName + " xmlns='" + Escape(ns) + "'/>";
                }
                bool error = payload != null && payload.StartsWith("<error");
                if (error)
                    payload = query.ToString(SaveOptions.DisableFormatting) + payload;

                StringBuilder result = new StringBuilder("<iq type='").Append(error ? "error" : "result").Append("' id='").Append(Escape((string)iq.Attribute("id") ?? string.Empty)).Append('\'');
                string to = (string)iq.Attribute("to");
                if (to != null)
                    result.Append(" from='").Append(Escape(to)).Append('\'');
                result.Append('>');
                return result.Append(payload).Append("</iq>").ToString();
            }

            public void Send(string text)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                try
                {
                    lock (this)
                    {
                        stream_.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    // the connection is gone
                }
            }

            public void Close()
            {
                lock (server_.clients_)
                {
                    server_.clients_.Remove(this);
                }
                tcp_.Close();
            }

            private static string Escape(string text)
            {
                return SecurityElement.Escape(text);
            }
        }
    }
}
