using System.Net.Sockets;
using UnityEngine;
using libjingleCSharp.Source.talk_base;

namespace libjingle.Source.talk_base
{
	public abstract class TalkSocket
	{
		/// <summary>
		/// Never assigned in the static constructor, so it keeps the default 0, below the other
		/// state codes 1 to 4.
		/// </summary>
		public static int EClosed;
		public static int EResolving;
		public static int EConnecting;
		public static int EConnectingSecure;
		public static int EConnected;
		
		/// <summary>
		/// Runs once before any static member is used, so all sockets share a single instance of
		/// each pool.
		/// </summary>
		static TalkSocket()
		{
			EResolving = 1;
			EConnecting = 2;
			EConnectingSecure = 3;
			EConnected = 4;
			readSocketEventArgsPool_ = new RecvSocketEventArgsPool();
			sendSocketEventArgsPool_ = new SendSocketEventArgsPool();
			udpSocketReadEventArgsPool_ = new UDPSocketReadEventArgsPool();
        }
        protected static RecvSocketEventArgsPool readSocketEventArgsPool_;
		protected static SendSocketEventArgsPool sendSocketEventArgsPool_;
		protected static UDPSocketReadEventArgsPool udpSocketReadEventArgsPool_;


        /// <summary>
        /// Values run 0 to 2 and do not match the E* codes, e.g. CS_CONNECTED is 2 but EConnected
        /// is 4, so never cast between them.
        /// </summary>
        public enum ConnState : int
		{
            CS_CLOSED,
            CS_CONNECTING,
            CS_CONNECTED
        }
        public enum Option : int
		{
			OPT_DONTFRAGMENT,
			OPT_RCVBUF,
			OPT_SNDBUF,
			OPT_NODELAY
        }


        public abstract TalkSocketAddress GetLocalAddress();
		public abstract TalkSocketAddress GetRemoteAddress();

		public abstract int Bind(TalkSocketAddress addr);
		public abstract int Connect(TalkSocketAddress addr);
		public abstract int Send(byte[] pv, uint cb);
		public abstract int SendTo(byte[] pv, uint cb, TalkSocketAddress addr);
		public abstract int Recv(ref byte[] pv, uint cb);
		public abstract int RecvFrom(ref byte[] pv, ref uint cb, ref TalkSocketAddress paddr);

		public abstract int Listen (int backlog );
		public abstract int Close();

		// Return the socket's last error.
		public abstract SocketError GetError();
		public abstract void SetError(SocketError error);


		// If the socket is blocking on send/recv/connect/etc...
		public abstract bool IsBlocking();

		// Gets the socket's options.  Returns false if the option is not supported
		//  or if there is a failure.  "value" is an input for some options
		//  (specifically, the idle timeout, which specifies the timeout period
		//  in milliseconds).
		public abstract int GetOption(Option opt, ref int value);
		public abstract int SetOption(Option opt, int value);

		public abstract ConnState GetState();
		public abstract int EstimateMTU(ref ushort mtu);
    }
}
