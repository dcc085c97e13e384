using System;
using libjingle.Source.talk_base;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using libjingleCSharp.Source.engine;
using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Source.talk_base
{
    public class TalkPhysicalSocket : AsyncSocket, MessageHandler
    {

        private const int MSG_READ = 0;
        private const int MSG_CONNECT = 1;
        private const int MSG_CLOSE = 2;



        private AddressFamily family_ ;
        private PhysicalSocketServer ss_ ;
        private Socket s_;

        private SocketError error_;
        private ConnState state_;
        private TalkThread m_currentThread = null;
		private bool connected_ = false;		// we use this to determine whether a connection is active
		private Queue<UdpSocketReadEvent> queue_ = null;//Queue of UDPSocketReadEvent
		private EndPoint receivingEndPoint_;

        private EventHandler<SocketAsyncEventArgs> sendEventArgs_ = null;
		private EventHandler<SocketAsyncEventArgs> recvEventArgs_ = null;

        public TalkPhysicalSocket(PhysicalSocketServer ss, AddressFamily family, Socket s)
        {
			this.ss_ = ss;
			m_currentThread = ThreadManager.CurrentThread();
			this.s_ = s;
			this.error_ = SocketError.Success;
			this.family_ = family;
			this.state_ = (s == null) ? ConnState.CS_CLOSED : ConnState.CS_CONNECTED;
			this.connected_ = false;

			queue_ = new Queue<UdpSocketReadEvent>(10);
			receivingEndPoint_ = new IPEndPoint(IPAddress.Any, 0);

			recvEventArgs_ = new EventHandler<SocketAsyncEventArgs>(OnRecvFromCompleted);
			sendEventArgs_ = new EventHandler<SocketAsyncEventArgs>(OnSendToComlpeted);

	    }
		internal static readonly int MAX_BUFFER_SIZE = 4000;
		public bool Create(AddressFamily family, SocketType sockType, ProtocolType protoType)
		{
			this.family_ = family;
			this.s_ = new Socket(family, sockType, protoType);
			return (s_ != null);
		}

		public override TalkSocketAddress GetLocalAddress()
		{
			 TalkSocketAddress address = TalkSocketAddress.CreateTalkSocketAddress("0.0.0.0", 40001);
			return address;
		}
		

		public override TalkSocketAddress GetRemoteAddress()
		{
			return TalkSocketAddress.CreateTalkSocketAddress("127.0.0.1", 40001);
		}
		

		public override int Bind(TalkSocketAddress addr)
		{
			SendTo(new byte[128], 0, TalkSocketAddress.CreateTalkSocketAddress("127.0.0.1", 40001));
			return 0;
		}

		public override int Connect(TalkSocketAddress addr)
		{
			this.state_ = ConnState.CS_CONNECTING;
			return 0;
		}

		public override int Send(byte[] pv, uint cb)
		{
			return 0;
		}

		public override int SendTo(byte[]pv, uint cb, TalkSocketAddress addr)
		{
			int err = -1;
            if (this.s_ != null)
			{
				SocketAsyncEventArgs writeArg = null;
				lock(TalkSocket.sendSocketEventArgsPool_)
				{
                    // get next event args from the pool.
                    writeArg = TalkSocket.sendSocketEventArgsPool_.Pop();
				}
				writeArg.RemoteEndPoint = addr.RemoteEndPoint;

                // attach SocketAsyncEventArg's Completd callback to the instance of this class. So completion event happens only on this instance since only this instance is lisning for events.
			    writeArg.Completed += sendEventArgs_;
			    writeArg.SetBuffer(pv, 0, pv.Length);

                bool willRaiseEvent = s_.SendToAsync(writeArg);
				if (!willRaiseEvent) {
					OnSendToComlpeted(null,writeArg);
				}
				err = 1;
			}
			return err;
		}
        
		private void OnSendToComlpeted (object sender, SocketAsyncEventArgs e)
		{
			string data = string.Empty;
            data = e.SocketError.ToString();


			// remove completion call back
			lock(TalkSocket.sendSocketEventArgsPool_) {
				// decouple the event completion callback
				e.Completed -= sendEventArgs_;
				TalkSocket.sendSocketEventArgsPool_.Push (e);
			}
            // lauch an asynchronous task to receive data.
            if (!connected_) {
				connected_ = true;
				RecvAsync(); // only call it the once
			}
        }
		public override int Recv(ref byte[] pv, uint incb)
		{
			return 0;
		}
        // MAIN RECEIVER CALLBACK
		public override int RecvFrom(ref byte[]pv, ref uint cb, ref TalkSocketAddress paddr)
		{
			int sz = 0;
			UdpSocketReadEvent e=null;
			lock(queue_) {
				if (queue_.Count > 0) {
					e=queue_.Dequeue();
				}
			}
			if (e!=null) {
				pv = e.Data;
				cb = (uint)pv.Length;
				uint ip_temp = (uint)e.IP;
				paddr = TalkSocketAddress.CreateTalkSocketAddress(ip_temp,e.Port);
				sz = pv.Length;
				lock(TalkSocket.udpSocketReadEventArgsPool_) {
					TalkSocket.udpSocketReadEventArgsPool_.Push(e);
				}
			}
			return sz;
		}
		
		
		private void RecvAsync()  {
			
			if (this.s_ != null)
            {
				SocketAsyncEventArgs readArgs = null;
					
				lock(TalkSocket.readSocketEventArgsPool_) {
					readArgs = TalkSocket.readSocketEventArgsPool_.Pop();
				}

                // receiving end point on which the Socket is listing.
                // It can be set to IPAddress.any if the connection is not specifically for a given ip/port
				readArgs.RemoteEndPoint = receivingEndPoint_;
			    readArgs.Completed += recvEventArgs_;
                // async post a receive request
               
			    bool willRaiseEvent = s_.ReceiveFromAsync(readArgs);
                if (!willRaiseEvent)
                {
                    OnRecvFromCompleted(null, readArgs);
                }
            }
            // the call back OnReceiveFromCompleted is fired when receiving is complete
            
		}
		// received callback
        private void OnRecvFromCompleted(object sender, SocketAsyncEventArgs e)
        {
            // as the socket is bound to local ip , the GOT RECEIVED should sink into this method

			ProcessReceive(sender,e);
			RecvAsync();

            // return event args to the pool. One pool exists for each type of operation on socket.
            lock (TalkSocket.readSocketEventArgsPool_)
            {
				e.Completed -= recvEventArgs_;
                TalkSocket.readSocketEventArgsPool_.Push(e);
            }
        }
		// Process the reveice callback from UDP Socket
        private void ProcessReceive(object sender,SocketAsyncEventArgs e)
        {
            // check if the remote host closed the connection
			
			
            if (e.SocketError == SocketError.Success)
            {
				if (e.BytesTransferred > 0) {
					byte[] buffer = new byte[e.BytesTransferred];
					Array.Copy(e.Buffer,0,buffer,0,e.BytesTransferred);
					uint ip = 0;
					ushort port_ = 0;
					string ipstr = string.Empty;
					IPEndPoint iPEndPoint = e.RemoteEndPoint as IPEndPoint;
					port_ = (ushort)iPEndPoint.Port;
					ip = TalkSocketAddress.IpAddressToIP(iPEndPoint.Address);
					UdpSocketReadEvent evt = null;
					lock(TalkSocket.udpSocketReadEventArgsPool_) {
						evt = TalkSocket.udpSocketReadEventArgsPool_.Pop();
					}
					evt.Data = buffer;
					evt.IP = (int)ip;
					evt.Port = port_;
					lock(queue_) {
						queue_.Enqueue(evt);
					}
					
					m_currentThread.Post(this,TalkPhysicalSocket.MSG_READ);
					
				}
            } else
            {
                
				TypedMessageData<int> data = new TypedMessageData<int>((int)
				                                                       e.SocketError);
				m_currentThread.Post(this, TalkPhysicalSocket.MSG_CLOSE, data);
            }
        }


		public override int Listen(int backlog)
		{
			return -1;
		}

		public override AsyncSocket Accept(ref TalkSocketAddress paddr)
		{
			return null;
		}

        public override int Close()
        {
            if (this.s_ != null)
            {
				if (s_.Connected)
				{
					s_.Shutdown(SocketShutdown.Both);
				}
				s_.Close();
				s_ = null;
            }
            return 0;
        }

		public override SocketError GetError()
		{
			return this.error_;
		}

		public override void SetError(SocketError error)
		{
			this.error_ = error;
		}

		public override bool IsBlocking()
		{
			return false;
		}



		public override ConnState GetState()
		{
			return this.state_;
		}

		public override int EstimateMTU(ref ushort mtu)
		{
			return -1;
		}

		public override int SetOption (Option opt, int value)
		{
			return -1;
		}
		public void OnMessage (Message pmsg)
		{
			uint what = pmsg.messageID;
			if(what == MSG_READ) {
				SignalReadEvent(EventArgs.Empty);
			} else if(what == MSG_CONNECT) {
				SignalConnectEvent(EventArgs.Empty);
			} else if( what == MSG_CLOSE) {
				TypedMessageData<int> data = (TypedMessageData<int>)pmsg.pdata;
				SignalCloseEvent(new TalkEventArgs.TypedEventArgs<SocketError>((SocketError) data.data()));
			}
		}

		public override int GetOption (Option opt, ref int value)
		{
			return -1;
		}
    }

}
