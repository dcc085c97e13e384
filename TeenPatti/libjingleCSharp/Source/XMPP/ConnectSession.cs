/*
 * Runs one BOSH HTTP POST at a time against the configured BOSH URL and keeps each body it sent
 * until a reply arrives, so the body can be posted again. Send stores the packet in
 * m_waitingRespData and starts an asynchronous request. The static callbacks write the first
 * waiting body, read the reply into m_readBuffer and post message 4 so EventRead is raised through
 * monitoring_thread_. Timers are messages to this object: 1 resends after the wait period and 2
 * resends after a reconnect back-off. The owner calls SetResponseReceived once a reply is handled,
 * which clears the pending body and frees the connection.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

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
	internal class ConnectSession : MessageData, MessageHandler
	{
		private CONNECTION_STATE m_state;
		private bool m_bReconnect;
		/// <summary>
		/// Stays -1 until a send passes a rid; the owner reads it to compare with its current RID.
		/// </summary>
		private int m_rid;
		private BoshSettings m_settings;
		/// <summary>
		/// Seconds before the next reconnect attempt; multiplied by RECONNECT_BACKOFF on each
		/// attempt and reset to DEFAULT_RECONNECT_LAPSE after a connect or a reply.
		/// </summary>
		private int m_lastReconnectLapse;
		private TalkThread monitoring_thread_;
		private TalkSocketAddress m_serverAddress;
		private XmppClientSettings m_xmppsettings;
		private HttpWebRequest m_requestSocket;
		private int sessionNumber;
		/// <summary>
		/// Bodies awaiting a reply; only the first entry is ever written to the wire.
		/// </summary>
		private List<string> m_waitingRespData = new List<string>();
		private object m_crit = new object();
		private object m_readCrit = new object();
		private object m_ridCrit = new object();
		private libjingle.Source.talk_base.ByteBuffer m_readBuffer = new libjingle.Source.talk_base.ByteBuffer();

		public ConnectSession(XmppClientSettings settings)
		{
			m_xmppsettings = settings;
			m_state = CONNECTION_STATE.NA;
			m_bReconnect = false;
			m_rid = -1;
			monitoring_thread_ = TalkThread.Current();
			m_lastReconnectLapse = BoshConstants.DEFAULT_RECONNECT_LAPSE;
			m_serverAddress = m_xmppsettings.Server;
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

			sessionNumber = sessionCount;
		}

		public static int sessionCount = 1;

		public void Destructor()
		{
			m_requestSocket = null;
			m_waitingRespData.Clear();
			if (monitoring_thread_ != null) {
				monitoring_thread_.Clear(this);
			}
		}

		public void SetBoshSettings(BoshSettings set)
		{
			m_settings = set;
		}
		public void SetState(CONNECTION_STATE st)
		{
			m_state = st;
		}
		public CONNECTION_STATE GetState()
		{
			return m_state;
		}
		/// <summary>
		/// Cancelling message 1 here keeps a late wait timer from reposting a request that already
		/// got its reply.
		/// </summary>
		public void SetResponseReceived()
		{			
			m_waitingRespData.Clear();
			m_state = CONNECTION_STATE.PUSH_STATE;
			this.monitoring_thread_.Clear(this, 1);
		}
		public int GetRid()
		{
			int retval = 0;
			lock (m_readCrit) {
				retval = m_rid;
			}
			return retval;
		}
		public HttpWebRequest GetRequestSocket()
		{
			return m_requestSocket;
		}
		public bool Close()
		{
			try
			{
				monitoring_thread_.Clear(this);

				if (m_requestSocket != null)
				{
					m_state = CONNECTION_STATE.CONN_CLOSED;
					m_requestSocket.Abort();
					return true;
				}
			}
			catch (ObjectDisposedException)
			{
			}

			return true;
		}

		public string GetDataToSend()
		{
			string senddata = null;
			if (m_waitingRespData.Count > 0)
			{
				senddata = m_waitingRespData[0];
			}
			return senddata;

		}
		/// <summary>
		/// Resets the back-off, cancels any pending reconnect message and resends the waiting body
		/// at once.
		/// </summary>
		public void OnConnectEvent()
		{
			m_bReconnect = false;
			m_lastReconnectLapse = BoshConstants.DEFAULT_RECONNECT_LAPSE;

			monitoring_thread_.Clear(this, 2);
			Send(null, 0, true);

		}
		/// <summary>
		/// Called from the HTTP response callback. The reply is buffered under m_readCrit, and
		/// EventRead is deferred through message 4 posted to monitoring_thread_.
		/// </summary>
		public void OnReadEvent(string resp_data)
		{
			lock (m_readCrit) { 
				m_lastReconnectLapse = BoshConstants.DEFAULT_RECONNECT_LAPSE;
				monitoring_thread_.Clear(this, 1);

				if (!String.IsNullOrEmpty(resp_data))
				{
					byte[] data = Encoding.UTF8.GetBytes(resp_data);
					m_readBuffer.WriteBytes(data, data.Length);
				}
				monitoring_thread_.Post(this, 4);
			}
		}
		/// <summary>
		/// Same copying rule as BoshSocket.Read; it returns false after Close has marked the
		/// connection CONN_CLOSED.
		/// </summary>
		public bool ReadData(byte[] data, ref int len)
		{
			if (m_state == CONNECTION_STATE.CONN_CLOSED) {
				return false;
			}
			lock (m_readCrit) {
				if (m_readBuffer.Length() > 0 && len > 0)
				{					
					int available_total_length_to_read = m_readBuffer.available();
					available_total_length_to_read = Math.Min(available_total_length_to_read, len);
					byte[] readdata = m_readBuffer.Data();
					Array.Copy(readdata, data, available_total_length_to_read);
					len = available_total_length_to_read;
					m_readBuffer.Shift(available_total_length_to_read);
					return true;
				}
			}
			return false;

		}
		/// <summary>
		/// A null packet resends the first waiting body and returns 0 when there is none; a
		/// non-null packet is appended. Each call builds a new HttpWebRequest and replaces
		/// m_requestSocket.
		/// </summary>
		public int Send(string packet, int len, bool bWait)
		{
			string pwrite = packet;
			int writelen = len;
			if (packet == null)
			{
				if (m_waitingRespData.Count == 0)
				{
					return 0;
				}
				string data_pull = m_waitingRespData[0];
				pwrite = data_pull;
				writelen = data_pull.Length;
			}
			else
			{
				string push_data = packet;
				m_waitingRespData.Add(push_data);
			} 
			try
			{
				string strUri = m_xmppsettings.BoshUrl;
				HttpWebRequest request = m_requestSocket = (HttpWebRequest)WebRequest.Create(strUri);
				m_requestSocket.ContentType = "text/xml; charset=utf-8";
				m_requestSocket.Method = "POST";

				request.BeginGetRequestStream(new AsyncCallback(GetRequestStreamCallback), Tuple.Create(this, request));
			}
			catch (System.Net.WebException)
			{
			}

			int ret = 0;

			// The connection counts as busy from here until SetResponseReceived.
			SetState(CONNECTION_STATE.PULL_STATE);
			if (bWait)
			{
				// Example: wait 5 gives 5000 ms plus DATA_LATENCY before message 1 aborts the
				// request and posts it again.
				monitoring_thread_.PostDelayed((UInt32)((m_settings.wait * 1000) + BoshConstants.DATA_LATENCY), this, 1);
			}
			return ret;
		}

		public int Send(string packet, int len, int rid, bool bWait = true)
		{
			lock (m_ridCrit)
			{
				// Recorded under the lock before sending so the owner's RID check sees it.
				m_rid = rid;
			}
			int ret = Send(packet, len, bWait);
			return ret;
		}

		/// <summary>
		/// Example: a lapse of L seconds becomes L times RECONNECT_BACKOFF, and message 2 fires
		/// that many seconds later, so each failure in a row waits longer.
		/// </summary>
		public int TryReConnect()
		{
			lock ( m_crit )
			{
				m_bReconnect = true;
				m_lastReconnectLapse *= BoshConstants.RECONNECT_BACKOFF;
				monitoring_thread_.PostDelayed( (UInt32)(m_lastReconnectLapse * 1000), this, 2 );
			}
			return 0;
		}

		/// <summary>
		/// Acts only while a reconnect is pending: it drops the queued message 2 and schedules a
		/// new one with a longer lapse.
		/// </summary>
		public int TryConnect()
		{
			lock ( m_crit )
			{
				if ( m_bReconnect )
				{
					monitoring_thread_.Clear( this, 2 );
					TryReConnect();
				}
			}
			return 0;
		}
		public void OnMessage(Message pmsg)
		{
			if (pmsg.messageID == 1) 
			{
				m_requestSocket.Abort();
				Send(null, 0, true);
			}
			else if (pmsg.messageID == 4)
			{
				SignalEventRead(EventArgs.Empty);
			}
			else if (pmsg.messageID == 2)
			{
				Send(null, 0, true);
			}
		}

		private void HandleRequestError(WebExceptionStatus error, HttpStatusCode code)
		{
			if (m_state == CONNECTION_STATE.CONN_CLOSED)
			{
				return;
			}
			if (code != HttpStatusCode.Unused)
			{
				// An HTTP status becomes a synthetic reply such as "HTTP_ERROR: 404", which the
				// owner parses like any response; GetHashCode of an int is the int itself.
				string resp_invalid = "HTTP_ERROR: " + ((int)code).GetHashCode().ToString();
				OnReadEvent(resp_invalid);
			}
			else
			{
				// Network failures without a status retry with back-off; ConnectFailure also
				// cancels the wait timer, so only the reconnect message resends.
				if (error == WebExceptionStatus.ConnectFailure)
				{
					monitoring_thread_.Clear(this);
					TryReConnect();
				}

				if (error == WebExceptionStatus.Timeout)
				{
					TryReConnect();
				}

				if (error == WebExceptionStatus.UnknownError)
				{
					TryReConnect();
				}
			}
		}

		protected virtual void SignalClosed(TalkEventArgs.TypedEventArgs<System.Net.Sockets.SocketError> e)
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

		public event EventHandler<TalkEventArgs.TypedEventArgs<System.Net.Sockets.SocketError>> Closed;
		public event EventHandler EventRead;

		private static void GetRequestStreamCallback(IAsyncResult asynchronousResult)
		{
			// The request travels in the state tuple because a newer Send may replace
			// m_requestSocket before this callback runs.
			Tuple<ConnectSession, HttpWebRequest> state = (Tuple<ConnectSession, HttpWebRequest>)asynchronousResult.AsyncState;
			ConnectSession settings = state.Item1;

			HttpWebRequest m_requestSocket = state.Item2;
			// End the operation
			try
			{
				Stream postStream = m_requestSocket.EndGetRequestStream(asynchronousResult);

				string senddata = settings.GetDataToSend();
				// Nothing waiting means the reply was already handled, so the request stream is
				// closed without a body.
				if (senddata == null)
				{
					postStream.Close();
					return;
				}

				// Convert the string into a byte array. 
				byte[] byteArray = Encoding.UTF8.GetBytes(senddata);
				// Write to the request stream. 
				postStream.Write(byteArray, 0, byteArray.Length);
				postStream.Close();

				// Begin getting the response. The response data will be processed in the callback.
				m_requestSocket.BeginGetResponse(new AsyncCallback(GetResponseCallback), state);
			}
			catch (Exception) { 
				
			}
		}
		private static void GetResponseCallback(IAsyncResult asynchronousResult)
		{
			HttpWebResponse respSocket = null;

			Tuple<ConnectSession, HttpWebRequest> state = (Tuple<ConnectSession, HttpWebRequest>)asynchronousResult.AsyncState;
			ConnectSession settings = state.Item1;

			HttpWebRequest m_requestSocket = state.Item2;
			// End the operation
			try
			{
				respSocket = (HttpWebResponse)m_requestSocket.EndGetResponse(asynchronousResult);

				Stream responseStream = respSocket.GetResponseStream();
				StreamReader reader = new StreamReader(responseStream);
				string respdata = reader.ReadToEnd();
				responseStream.Close();
				reader.Close();
				respSocket.Close();

				settings.OnReadEvent(respdata);
			}
			catch (System.Net.WebException ex)
			{
				HttpStatusCode responseCode = HttpStatusCode.Unused;
				if( ex.Response != null ){
					HttpWebResponse errorresp = ex.Response as HttpWebResponse;
					
					// A status is taken only when the error reply has a body; otherwise Unused
					// makes HandleRequestError act on ex.Status instead.
					if( ex.Response.ContentLength > 0 && errorresp!=null){
						// Get the response code from the server.
						responseCode = errorresp.StatusCode;
					}
					ex.Response.Close();
				}
				if( respSocket != null ) respSocket.Close ();
				settings.HandleRequestError(ex.Status, responseCode);
			}
			catch (System.ArgumentException)
			{
				if (respSocket!= null) respSocket.Close();
			}
		}
	}
}
