/*
 * Carries an XMPP stream over BOSH HTTP long polling and presents it to the XMPP layer as an async
 * socket. Write queues outgoing text. Send wraps the head item in a BOSH body with the next
 * request id and posts it on a ConnectSession in PUSH_STATE, which then stays busy (PULL_STATE)
 * until the server answers. Replies come in through OnReadEvent and are parsed into a Response.
 * HandleResponse routes them, putting XMPP payload into m_readBuffer for Read and raising
 * EventRead. Connect must run first, because data goes out only once the session-create reply sets
 * SESSION_CREATED and the sid; Close sends one terminate request and closes both connections.
 */
using System;
using System.Collections.Generic;

using System.Net.Sockets;
using System.Text;


using libjingle;
using libjingle.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Interfaces.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;

namespace libjingleCSharp.Source.XMPP
{
	/// <summary>
	/// An implementation of Bosh (XEP-0124) Client 
	/// </summary>
	public class BoshSocket : XmppAsyncSocket, MessageHandler
	{
        private const int SOCK_STREAM = 1;
		private TalkSocketAddress m_serverAddress;
		private System.Net.Sockets.SocketError error_;
		private XmppClientSettings settings_;
		private SOCKET_STATE m_state;
		private BoshSettings m_settings;
		/// <summary>
		/// Request id shared by every request of the session; each request increments it before
		/// use.
		/// </summary>
		private int m_rid;
		/// <summary>
		/// Set when the first stream header is swallowed or stream features arrive; after that, a
		/// new stream header from the XMPP layer is turned into a restart poll.
		/// </summary>
		private bool m_bStreamFeatures;
		private TalkThread monitoring_thread_;
		private AsyncSocket cricket_socket_;
		private SocketState state_;
		private uint bufferlen;
		private TalkThread pth;
		/// <summary>
		/// Outgoing XMPP text. The head stays queued until SendData or the stream-header branch of
		/// Send dequeues it, so callers of Send peek rather than remove.
		/// </summary>
		private Queue<string> m_dataQueue = new Queue<string>();
		/// <summary>
		/// The two HTTP connections: one in PUSH_STATE is free to carry a request, and one in
		/// PULL_STATE has a request outstanding.
		/// </summary>
		private List<ConnectSession> m_connections = new List<ConnectSession>();
		private object m_crit = new object();
		private byte[] buffer_ = new byte[64000];
		/// <summary>
		/// Guards m_readBuffer between OnReadEvent, which appends to it, and Read, which drains it.
		/// </summary>
		private object m_readCrit = new object();
		private libjingle.Source.talk_base.ByteBuffer m_readBuffer = new libjingle.Source.talk_base.ByteBuffer();

        /// <summary>
        /// Builds the push and pull connections, which report back through OnReadEvent and
        /// OnCloseEvent; only the first starts in PUSH_STATE, and it also carries the
        /// session-create request.
        /// </summary>
        public BoshSocket(XmppClientSettings settings)
        {
			m_serverAddress = TalkSocketAddress.CreateTalkSocketAddress(settings.Server.hostname(), 5280);
			settings_ = settings;
			error_ = System.Net.Sockets.SocketError.Success;
			pth = TalkThread.Current();
			monitoring_thread_ = pth;

			ConnectSession push_connection = new ConnectSession(settings_);
			// Incremented between the two constructions so the pull connection takes the next
			// session number; the counter is static and keeps growing across instances.
			ConnectSession.sessionCount++;
			ConnectSession pull_connection = new ConnectSession(settings_);

            m_connections.Add(push_connection);
            m_connections.Add(pull_connection);

            push_connection.Closed += OnCloseEvent;
            push_connection.EventRead += OnReadEvent;
            push_connection.SetState(CONNECTION_STATE.PUSH_STATE);

            pull_connection.Closed += OnCloseEvent;
            pull_connection.EventRead += OnReadEvent;
            pull_connection.SetState(CONNECTION_STATE.NA);

			state_ = SocketState.STATE_CLOSED;
			m_state = SOCKET_STATE.NONE_STATE;
			// Starts at 100, so the session-create request, which increments first, carries rid
			// 101.
			m_rid = 100;						
			m_bStreamFeatures = false;
			// Defaults until SetBoshSettings overwrites them from the session-create reply; wait
			// is in seconds and sets each connection's response timeout.
			m_settings.hold = 1;
			m_settings.wait = 5;
			m_settings.polling = 0;
			m_settings.inactivity = 60 ;
			m_settings.maxpause = 0;
			m_settings.requests = 0;		
			m_settings.secure = false;				
			m_settings.sid = String.Empty;
			m_settings.ack = 1;
			m_settings.authid = String.Empty;
          
        }

		public event EventHandler Connected;
		public event EventHandler SSLConnected;
		public event EventHandler Closed;
		public event EventHandler EventRead;   

		public void Destructor() 
        {
			Close();
            m_connections.Clear();
        }

        /// <summary>
        /// Callers pass the peeked head of m_dataQueue. When no connection is free or the RID check
        /// fails, it returns without dequeuing, so the item stays queued and HandleDataResponse
        /// sends it after the next reply.
        /// </summary>
        public void Send(string data, int len)
        {
			lock (m_crit)
			{
				
				string senddata = data;

				ConnectSession ConSession = GetPushConnectSession();
				if (ConSession == null)
				{
					return;
				}

				bool bRidValid = CheckRidValidityOnConnections(); // ensure our rids are not too different
				if (bRidValid == false)
				{
					return;
				}

				// A stream header is never sent as a body. The first one is dropped because
				// session creation already opened the stream. A later one becomes a restart poll,
				// and the idle NA connection is promoted to PUSH_STATE so both connections are
				// used from then on.
				int type = StreamMessageType(data, len);

				if (type > 0) //stream open request
				{
					if (m_bStreamFeatures)
					{
						SendPollRequest(ConSession, true);
						ConnectSession PullSession = GetConnectSession(CONNECTION_STATE.NA);
						if (PullSession != null)
						{
							PullSession.SetState(CONNECTION_STATE.PUSH_STATE);
						}
					}
					else
					{
						m_bStreamFeatures = true;
					}

					m_dataQueue.Dequeue();
					return;
				}
				
				// A closing stream tag first sends terminate, then still falls through to SendData
				// with the same text.
				if (type < 0) //terminate stream request
				{
					SendSessionTerminateRequest(ConSession);
				}

				SendData(ConSession, senddata);
			}
		}

		/// <summary>
		/// Takes the minimum of 0 and the rid of each connection in PULL_STATE, and refuses sending
		/// only when that minimum is positive and the current RID is one or more above it.
		/// </summary>
		private bool CheckRidValidityOnConnections()
		{
			int minrid = 0;
			foreach (ConnectSession conn in m_connections)
			{
				if (conn.GetState() == CONNECTION_STATE.PULL_STATE)
				{
					minrid = Math.Min(conn.GetRid(), minrid);
				}
			}
			int rid = GetRID();

			if (minrid > 0 && (rid - minrid) >= 1)
			{
				return false;
			}

			return true;
		}
        public SOCKET_STATE GetState()
        {
            return m_state;
        }
        /// <summary>
        /// Message 3 is the inactivity timer armed in HandleResponse; if it fires before another
        /// response clears it, the session is treated as reset and closed.
        /// </summary>
        public void OnMessage(Message pmsg)
        {
			if (pmsg.messageID == 3) 
			{
				SetError(System.Net.Sockets.SocketError.ConnectionReset);
				Close();
			}
		}

		/// <summary>
		/// Every response type except RECOVERABLE_ERR_RESP first frees the connection and restarts
		/// the inactivity timer; the type then selects one handler.
		/// </summary>
		private void HandleResponse(Response resp, ConnectSession conn)
		{	
			if (resp == null)
			{
				return;
			}

			if (conn != null && resp.GetResponseType () != RESP_TYPE.RECOVERABLE_ERR_RESP) 
			{
				conn.SetResponseReceived(); // clear request waiting
				monitoring_thread_.Clear(this, 3);
				if (GetState() == SOCKET_STATE.SESSION_CREATED)
				{
					// Example: the default inactivity of 60 s arms message 3 for 60000 ms plus
					// DATA_LATENCY, and each later response clears and re-arms it.
					monitoring_thread_.PostDelayed((UInt32)((m_settings.inactivity*1000)+BoshConstants.DATA_LATENCY), this, 3);
				}
			}

			if (resp.GetResponseType() == RESP_TYPE.SESSION_CREATE_RESP)
			{
				HandleSessionCreateResponse(resp, conn);
			}

			if (resp.GetResponseType() == RESP_TYPE.TERMINATE_RESP ||
				resp.GetResponseType() == RESP_TYPE.TERMINATE_ERR_RESP )
			{
				HandleSessionTerminateResponse(resp, conn);
			}

			if (resp.GetResponseType() == RESP_TYPE.DATA_RESP ||
				resp.GetResponseType() == RESP_TYPE.NODATA_RESP)
			{
				HandleDataResponse(resp, conn);
			}

			if (resp.GetResponseType() == RESP_TYPE.RECOVERABLE_ERR_RESP)
			{
				HandleErrorResponse(resp, conn);
			}
		}

		/// <summary>
		/// Stores the server's sid and limits before signalling Connected, so the first Send
		/// already carries the sid.
		/// </summary>
		private void HandleSessionCreateResponse(Response resp, ConnectSession conn)
		{
			SetState(SOCKET_STATE.SESSION_CREATED);
			SetBoshSettings(resp);

			if (resp.GetXmppData() != null) //Stream Header Received
			{
				// BOSH does not transmit a stream header, so a fixed one is put ahead of the
				// features, giving the XMPP parser that reads through Read a stream opening to
				// start from.
				string beginstream = "<stream:stream xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' id='2571493049' from='chat.example' version='1.0' xml:lang='en'>";
				m_readBuffer.WriteString(beginstream);//add stream ahead of stream features
				m_readBuffer.WriteBytes(resp.GetXmppData(), resp.GetXmppDataLength());

				OnConnectEvent(conn, EventArgs.Empty);
				SignalEventRead(EventArgs.Empty);
			}
			
		}
		private void HandleSessionTerminateResponse(Response resp, ConnectSession conn)
		{
			SetState(SOCKET_STATE.TERMINATED);

			if (resp.GetResponseType() == RESP_TYPE.TERMINATE_ERR_RESP)
			{
				SetError(System.Net.Sockets.SocketError.ConnectionReset);
			}
			
			Close();
		}

		private void HandleDataResponse(Response resp, ConnectSession conn)
		{
			if (resp.GetResponseType() == RESP_TYPE.DATA_RESP)
			{
				string responsedata = Encoding.UTF8.GetString(resp.GetXmppData(), 0, resp.GetXmppDataLength());
				// Features arriving after a restart need a fresh header in front, for the same
				// reason as in HandleSessionCreateResponse.
				if (responsedata.IndexOf("stream:features") != -1) //Stream Features Received
				{
					m_bStreamFeatures = true;

                    string beginstream = "<stream:stream xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' id='2571493049' from='chat.example' version='1.0' xml:lang='en'>";
                    m_readBuffer.WriteString(beginstream);//add stream ahead of stream features
				}
				m_readBuffer.WriteBytes(resp.GetXmppData(), resp.GetXmppDataLength());				
				SignalEventRead(EventArgs.Empty);
			}

			// After any data or empty reply, the free connection sends the next queued item. When
			// nothing is queued and no request is outstanding, it sends an empty poll so the
			// server always holds a request it can answer on.
			ConnectSession ConSession = GetPushConnectSession();
			if (ConSession != null)
			{
				if (m_dataQueue.Count > 0)
				{
					string senddata = m_dataQueue.Peek();
					Send(senddata, senddata.Length);
				}
				else
				{
					ConnectSession PullSession = GetPullConnectSession();
					if (PullSession == null)
					{
						SendPollRequest(ConSession, false);
					}
				}
			}
		}

		/// <summary>
		/// Resends each connection's pending body; Send with a null packet returns 0 at once when
		/// nothing is waiting.
		/// </summary>
		private void HandleErrorResponse(Response resp, ConnectSession conn)
		{
			foreach (ConnectSession subconn in m_connections)
			{
				subconn.Send(null, 0, true); // get ready to send
			}
		}

		/// <summary>
		/// Sent with bWait set, so the wait timeout covers it; the rid goes only into the body, not
		/// into the connection's own rid.
		/// </summary>
		private void SendSessionCreateRequest()
		{
			SetState(SOCKET_STATE.SESSION_CREATE_INIT);

			IncrementRID();

			string result = string.Empty;

			string m_host = settings_.Host;
			string m_from = settings_.User + "@" + m_host;

			string wait = m_settings.wait.ToString();          //val-(5-10) binding key=wait
			string hold = m_settings.hold.ToString();          //val-1 (1 -n) binding key=hold
			string ack = m_settings.ack.ToString();
			string rid = GetRID().ToString();

			XmlElement bodyxml = new XmlElement(BoshConstants.QN_BODY, true);
			bodyxml.AddAttr(BoshConstants.QN_CONTENT, "text/xml; charset=utf-8");
		    bodyxml.AddAttr(BoshConstants.QN_FROM, m_from);
		    bodyxml.AddAttr(BoshConstants.QN_HOLD, hold);
		    bodyxml.AddAttr(BoshConstants.QN_RID, rid);
		    bodyxml.AddAttr(BoshConstants.QN_TO, m_host);
		    bodyxml.AddAttr(BoshConstants.QN_XMPP_VER, "1.0");			
		    bodyxml.AddAttr(BoshConstants.QN_WAIT, wait);
		    bodyxml.AddAttr(BoshConstants.QN_ACK, ack);
			bodyxml.AddAttr(BoshConstants.QN_LANG, "en");
			bodyxml.AddAttr(BoshConstants.QN_XMPP_NS, "urn:xmpp:xbosh");

			string body = bodyxml.Str();
			
			result += body;
			
			ConnectSession ConSession = m_connections[0];
			ConSession.Send(result, result.Length, true);
		}

		/// <summary>
		/// Only a created session can be terminated; the state moves to TERMINATE_INIT before
		/// sending, and this request does not arm the wait timeout.
		/// </summary>
		private void SendSessionTerminateRequest(ConnectSession conn)
		{
			if (GetState() != SOCKET_STATE.SESSION_CREATED || conn == null)
			{
				return;
			}

			SetState(SOCKET_STATE.TERMINATE_INIT);
			IncrementRID();
			string result = string.Empty;

			int a_rid = GetRID();
			string m_host = settings_.Host;
			string rid = a_rid.ToString();

			//Http Body
			XmlElement bodyxml = new XmlElement(BoshConstants.QN_BODY, true); 
			bodyxml.AddAttr(BoshConstants.QN_RID, rid);
			bodyxml.AddAttr(BoshConstants.QN_SID, m_settings.sid);
			bodyxml.AddAttr(BoshConstants.QN_TO, m_host);
			bodyxml.AddAttr(BoshConstants.QN_XMPP_NS, "urn:xmpp:xbosh");
			bodyxml.AddAttr(BoshConstants.QN_TYPE, "terminate");

			string body = bodyxml.Str();
			result += body;

			conn.Send(result, result.Length, a_rid, false);

		}

		/// <summary>
		/// Requires SESSION_CREATED or a later state. It dequeues the head before sending, so the
		/// item is no longer retried from the queue; the connection keeps it in its waiting list
		/// instead.
		/// </summary>
		private bool SendData(ConnectSession conn, string data)
		{
			if (GetState() < SOCKET_STATE.SESSION_CREATED || conn == null)
			{
				return false;
			}

			IncrementRID();

			m_dataQueue.Dequeue();

			string result = string.Empty;

			int a_rid = GetRID();
			string rid = a_rid.ToString();

			XmlElement bodyxml = new XmlElement(BoshConstants.QN_BODY, true);
			bodyxml.AddAttr(BoshConstants.QN_RID, rid);
			bodyxml.AddAttr(BoshConstants.QN_SID, m_settings.sid);
			// A single space text node leaves a "> <" gap in the serialized body, and the Replace
			// below swaps that gap for the payload, e.g. <body ...> </body> becomes <body
			// ...><presence/></body>.
			bodyxml.AddText(" ");

			string body = bodyxml.Str();
            
            if (string.IsNullOrEmpty(data) == false)
            {
                data = data.Replace("\r\n", string.Empty);
            }
            body = body.Replace("> <", ">" + data + "<");

			result += body;

			Boolean blockingCall = true;
			int ret = conn.Send(result, result.Length, a_rid, blockingCall);

			if (ret <= 0) 
			{
				return false;
			}

			conn.SetState(CONNECTION_STATE.PULL_STATE);
			return true;
		}

		/// <summary>
		/// Sends an empty body that the server can hold until it has data; with bRestart it also
		/// carries the restart attribute, which asks the server for a new stream.
		/// </summary>
		private bool SendPollRequest(ConnectSession conn, bool bRestart = false)
		{
			if (GetState() != SOCKET_STATE.SESSION_CREATED || conn == null)
			{
				return false;
			}

			IncrementRID();

			string result = string.Empty;

			int a_rid = GetRID();
			string m_host = settings_.Host;
			string rid = a_rid.ToString();

			XmlElement bodyxml = new XmlElement(BoshConstants.QN_BODY, true);
			bodyxml.AddAttr(BoshConstants.QN_RID, rid);
			bodyxml.AddAttr(BoshConstants.QN_SID, m_settings.sid);
			if (bRestart)
			{
				bodyxml.AddAttr(BoshConstants.QN_XMPP_NS, "urn:xmpp:xbosh");
				bodyxml.AddAttr(BoshConstants.QN_LANG, "en");
				bodyxml.AddAttr(BoshConstants.QN_TO, m_host);
				bodyxml.AddAttr(BoshConstants.QN_XMPP_RESTART, "true");
			}

			string body = bodyxml.Str();
			
			result += body;
			int ret = conn.Send(result, result.Length, a_rid, true);

			if (ret <= 0)
			{
				return false;
			}

			conn.SetState(CONNECTION_STATE.PULL_STATE);
			return true;
		}

		/// <summary>
		/// Returns false without sending once the state is TERMINATE_INIT or later, so a session is
		/// terminated at most once.
		/// </summary>
		private bool TerminateSession()
		{
			bool bSent = false;
			if (m_state >= SOCKET_STATE.TERMINATE_INIT)
			{
				return bSent;
			}

			ConnectSession conn = GetPushConnectSession();

			SendSessionTerminateRequest(conn);

			return true;
		}

		/// <summary>
		/// Copies each attribute present in the reply into m_settings. A value that fails to parse
		/// becomes 0, since TryParse writes 0 on failure, and secure is true only for the exact
		/// text "true". The result goes to every connection so their wait timeouts match the
		/// server's.
		/// </summary>
		private void SetBoshSettings(Response resp)
		{
			Dictionary<string, string> KeyMap = resp.GetAttrs();
			
			string outValue = string.Empty;

			if (KeyMap.TryGetValue(BoshConstants.HOLD_ATTR, out outValue))
			{
				Int32.TryParse(outValue,  out m_settings.hold );
			}
			if (KeyMap.TryGetValue(BoshConstants.WAIT_ATTR, out outValue))
			{
				Int32.TryParse(outValue, out m_settings.wait);
			}
			if (KeyMap.TryGetValue(BoshConstants.INACTIVITY_ATTR, out outValue))
			{
				Int32.TryParse(outValue,out m_settings.inactivity);
			}
			if (KeyMap.TryGetValue(BoshConstants.MAXPAUSE_ATTR, out outValue))
			{
				Int32.TryParse(outValue,out m_settings.maxpause );
			}
			if (KeyMap.TryGetValue(BoshConstants.REQUESTS_ATTR, out outValue))
			{
				Int32.TryParse(outValue,out m_settings.requests );
			}
			if (KeyMap.TryGetValue(BoshConstants.POLLING_ATTR, out outValue))
			{
				Int32.TryParse(outValue,out m_settings.polling );
			}
			if (KeyMap.TryGetValue(BoshConstants.SECURE_ATTR, out outValue))
			{
				m_settings.secure = outValue.CompareTo("true") == 0 ? true : false;
			}
			if (KeyMap.TryGetValue(BoshConstants.SID_ATTR, out outValue))
			{
				m_settings.sid = outValue;
			}
			if (KeyMap.TryGetValue(BoshConstants.AUTHID_ATTR, out outValue))
			{
				m_settings.authid = outValue;
			}

			foreach (ConnectSession conn in m_connections)
			{
				conn.SetBoshSettings(m_settings);
			}
		}

        private void SetError(System.Net.Sockets.SocketError error)
        {
            error_ = error;
        }

		private void SetState(SOCKET_STATE state)
		{
			m_state = state;
		}
		private int GetRID()
		{
			return m_rid;
		}
		private void IncrementRID()
		{
			m_rid++;
		}

		private ConnectSession GetConnectSession(AsyncSocket socket)
        {
			ConnectSession conn = null;
			return conn;                    
		}

		//Used to write data to server
		private ConnectSession GetPushConnectSession()
		{
			foreach (ConnectSession conn in m_connections)
			{
				if (conn.GetState() == CONNECTION_STATE.PUSH_STATE)
				{
					return conn;
				}
			}
			return null;
		}

		//Used to read data from server
		private ConnectSession GetPullConnectSession()
		{
			foreach (ConnectSession conn in m_connections)
			{
				if (conn.GetState() == CONNECTION_STATE.PULL_STATE)
				{
					return conn;
				}
			}
			return null;
		}
		private ConnectSession GetConnectSession(CONNECTION_STATE state)
        {
			foreach (ConnectSession conn in m_connections)
			{
				if (conn.GetState() == state)
				{
					return conn;
				}
			}
			return null;
		}

		/// <summary>
		/// Starts a send only when the queue holds exactly one item, meaning nothing was pending
		/// before this write; otherwise the item waits for HandleDataResponse to send it after the
		/// current reply.
		/// </summary>
		private void OnWriteEvent(object sender, EventArgs e)
        {
			if (m_dataQueue.Count == 0 || m_dataQueue.Count > 1)
			{
				return;
			}

			// take next data to be sent
			string senddata = m_dataQueue.Peek();
			Send(senddata, senddata.Length);
        }

		/// <summary>
		/// Pulls up to 64000 bytes from the signalling connection and parses them against the
		/// current socket state. Holding m_readCrit keeps Read from draining m_readBuffer while the
		/// handlers append to it.
		/// </summary>
		private void OnReadEvent(object sender, EventArgs e)
		{
			lock (m_readCrit)
			{
				ConnectSession conn = (ConnectSession)sender;
				byte[] bytes = new byte[64000];
				int nLen = 64000;
				Boolean data_read = conn.ReadData(bytes, ref nLen);

				Response resp = Response.GetResponseMesg(bytes, nLen, m_state);
				HandleResponse(resp, conn);
			}
		}
		private void OnConnectEvent(object sender, EventArgs e)
        {
            state_ = SocketState.STATE_OPEN;
            SignalConnected(EventArgs.Empty);
        }

		private void OnCloseEvent(object sender, TalkEventArgs.TypedEventArgs<System.Net.Sockets.SocketError> e)
        {
            error_ = e.data;
            SignalClosed(EventArgs.Empty);
        }


        public SocketState state()
        {
            return state_;
        }

        /// <summary>
        /// Always reports ERROR_NONE; the recorded socket error comes from GetError.
        /// </summary>
        public libjingleCSharp.Interfaces.XMPP.SocketError error()
        {
            return libjingleCSharp.Interfaces.XMPP.SocketError.ERROR_NONE;
        }

        public System.Net.Sockets.SocketError GetError()
        {
            return error_;
        }

        /// <summary>
        /// Ignores addr, because the BOSH URL comes from the client settings. It returns before the
        /// server answers, and Connected is raised later from HandleSessionCreateResponse.
        /// </summary>
        public bool Connect(TalkSocketAddress addr)
        {
			SendSessionCreateRequest();

            return true;
        }
        
        /// <summary>
        /// Copies at most len bytes from the front of m_readBuffer and shifts them out. Example:
        /// with 300 bytes buffered and len 128, len_read is 128 and 172 bytes remain. It returns
        /// false, leaving len_read untouched, when nothing is buffered or len is 0.
        /// </summary>
        public bool Read(byte[] data, uint len, ref int len_read)
        {
			lock (m_readCrit)
			{
				if (m_readBuffer.Length() > 0 && len > 0)
				{
					int available_total_length_to_read = m_readBuffer.available();
					available_total_length_to_read = Math.Min(available_total_length_to_read, (int)len);
					byte[] readdata = m_readBuffer.Data();

					Array.Copy(readdata, data, available_total_length_to_read);
					len_read = available_total_length_to_read;
					m_readBuffer.Shift(available_total_length_to_read);
					return true;
				}
			}
			return false;
        }
        
        /// <summary>
        /// Decodes the bytes as UTF-8 and queues the text; it is sent right away only if the queue
        /// was empty before.
        /// </summary>
        public bool Write(byte[] data, uint len)
        {
			string push_data = Encoding.UTF8.GetString(data, 0, (int)len);
			m_dataQueue.Enqueue(push_data);
			OnWriteEvent(null, EventArgs.Empty);// initiate the send

            return true;
        }

        /// <summary>
        /// The early return in NONE_STATE means terminate and connection closing happen only once,
        /// and not at all before Connect. Otherwise the state is reset and Closed is raised.
        /// </summary>
        public bool Close()
        {  			
			if (monitoring_thread_!= null) {
				monitoring_thread_.Clear(this);
			}
            if (m_state == SOCKET_STATE.NONE_STATE) // allow terminate session to be sent only once
            {
                return true;
            }
            bool off = TerminateSession();

			foreach (ConnectSession conn in m_connections)
			{
				conn.Close();
			}

			m_state = SOCKET_STATE.NONE_STATE;
			SetState(SOCKET_STATE.NONE_STATE);
		    SignalClosed(EventArgs.Empty);
            return true;
        }

        public bool StartTls(string domainname)
        {
            throw new NotSupportedException();
        }

        protected virtual void SignalConnected(EventArgs e)
        {
            if (null != Connected)
            {
                Connected(this, e);
            }
        }
        protected virtual void SignalSSLConnected(EventArgs e)
        {
			if (null != SSLConnected)
            {
                SSLConnected(this, e);
            }
        }
        protected virtual void SignalClosed(EventArgs e)
        {
			if (null != Closed)
            {
                Closed(this, e);
            }
        }

        protected virtual void SignalEventRead(EventArgs e)
		{
			if (null != EventRead)
			{
				EventRead(this, e);
			}
		}
		/// <summary>
		/// return 0  none;
		///       -1  stream close
		///        1  stream open;
		/// 
		/// </summary>
		/// <param name="data"></param>
		/// <param name="len"></param>
		/// <returns></returns>
		public static int StreamMessageType(string data, int len)
		{
			int ret = 0;
			if (data == null || len <= 0)
			{
				return ret;
			}

			string xmldata = data;

			// The closing tag is tested first because "/stream:stream" also contains
			// "stream:stream": "</stream:stream>" gives -1, and "<stream:stream to=...>" gives 1.
			if (xmldata.IndexOf("/stream:stream") != -1)
			{
				ret = -1;
			}
			else if (xmldata.IndexOf("stream:stream") != -1)
			{
				ret = 1;
			}
			return ret;
		}
	}
}
