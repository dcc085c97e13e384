/*
 * Represents a network endpoint as an IPv4 address or a hostname, plus a port. Two process-wide
 * lists are shared by every instance: a most-recently-used list of address objects handed out by
 * the CreateTalkSocketAddress factories, and a DNS cache of hostname-to-IP pairs filled whenever a
 * hostname is resolved. The factories look up an existing object by IP and port, or by hostname
 * and port, move it to the front and return it, so equal requests share one object. Hostnames are
 * resolved synchronously with Dns.GetHostAddresses during construction, and the first address
 * after a random shuffle becomes the IP and RemoteEndPoint. Helpers convert between dotted
 * strings, IPAddress and a uint holding the first octet in its highest byte.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using libjingle.Source.talk_base;
namespace libjingleCSharp.Source.talk_base
{
    /// <summary>
    /// One hostname-to-IP pair in the DNS cache; two entries are Equals only when both host and ip
    /// match.
    /// </summary>
    internal class DNSCache
    {
        public string host;
        public IPAddress ip;
        public DNSCache()
        {
        }
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is DNSCache))
            {
                return false;
            }
            DNSCache dnsCache = (DNSCache)obj;
            return host.Equals(dnsCache.host) && ip.Equals(dnsCache.ip);
        }
    }

    public class TalkSocketAddress : IEquatable<TalkSocketAddress>
    {
		/// <summary>
		/// Most-recently-used list of addresses handed out by the factories; index 0 is the latest
		/// hit or creation, and every access here is under a lock on this list.
		/// </summary>
		private static List<TalkSocketAddress> recSocketAddressList_;
		/// <summary>
		/// DNS cache of host and IP pairs; a host may have several entries, one per address, and
		/// AddCachedHost skips exact duplicates. It is accessed without locking.
		/// </summary>
		private static List<DNSCache> dnscache_;
        
        
        // create addres obj var from strin addr and port
        //e.g  TalkSocketAddrss("172.17.0.1", 22)
        private string hostname_ = null;
        private IPAddress ip_;
        private ushort port_;
		public EndPoint RemoteEndPoint { get; private set; }
		/// <summary>
		/// Both lists are created before any factory or cache method can run.
		/// </summary>
		static TalkSocketAddress() {
			dnscache_ = new List<DNSCache>();
			recSocketAddressList_ = new List<TalkSocketAddress>();
		}
		/// <summary>
		/// Every other constructor chains here, so each object starts with an empty hostname, port
		/// 0 and an any-address endpoint before its own setters run.
		/// </summary>
		private TalkSocketAddress() {
			Clear();
			RemoteEndPoint = new IPEndPoint(IPAddress.Any,0);
		}
        private TalkSocketAddress(string hostname) : this()
        {
            // The port is set before the IP because SetIP and Resolve build RemoteEndPoint from
            // port_; reversing the order would leave the endpoint on port 0.
            SetPort(0);
            SetIP(hostname);
        }
        private TalkSocketAddress(string hostname, ushort port) : this() {
            SetPort(port);
            SetIP(hostname);
        }
        private TalkSocketAddress(uint ip, ushort port) :this() {
            SetPort(port);
            SetIP(new IPAddress(ip));
        }
        private TalkSocketAddress(IPAddress ipadress, ushort port):this()
        {
            SetPort(port);
            SetIP(ipadress);
        }
        /// <summary>
        /// Fields are copied by reference, so the copy shares the IPAddress and EndPoint objects
        /// with addr.
        /// </summary>
        private TalkSocketAddress(TalkSocketAddress addr) : this() {
            this.hostname_ = addr.hostname_;
            this.ip_ = addr.ip_;
            this.port_ = addr.port_;
            this.RemoteEndPoint = addr.RemoteEndPoint;
        }
        // common function
        public static string IPToString(uint ip) {
            
            Byte[] ByteData = BitConverter.GetBytes(ip);
            if (!ByteOrder.IsHostBigEndian()) {
                ByteData = ReverseBytes(ByteData);
            }
            StringBuilder sb = new StringBuilder();
            for (int i=0; i < ByteData.Length; i++) {
                sb.Append(ByteData[i]);
                if (i != ByteData.Length -1) {
                    sb.Append(".");
                }
            }
            return sb.ToString();
        }
        private static bool IsStringIpInCorrectForm(string str) {
			IPAddress addr;
			bool res = IPAddress.TryParse(str,out addr);
			return res;
		}
		
        private static uint StringToIP(string str) {
            IPAddress ip_ = IPAddress.Parse(str);
            return IpAddressToIP(ip_);
        }

		internal static uint IpAddressToIP(IPAddress ipAddress)
		{
			Byte[] ByteData = ipAddress.GetAddressBytes();
			uint ip_ = 0;
			ip_  = (uint) ByteData[0] << 24; ;
			ip_ += (uint) ByteData[1] << 16;
			ip_ += (uint) ByteData[2] << 8;
			ip_ += ByteData[3];
			Debug.LogError("IpAddressToIP   for address"+ipAddress.ToString()  +"  ip value " + ip_);
			return ip_; 
		}
        /// <summary>
        /// Reverses the array in place and returns that same array, swapping ends toward the
        /// middle.
        /// </summary>
        private static Byte[] ReverseBytes(Byte[] inArray) {
            Byte temp;
            int highCtr = inArray.Length - 1;
            for (int ctr = 0; ctr < inArray.Length / 2; ctr++) {
                temp = inArray[ctr];
                inArray[ctr] = inArray[highCtr];
                inArray[highCtr] = temp;
                highCtr -= 1;
            }
            return inArray;
        }

			/// <summary>
			/// finds the IP for the given hostname
			///  if non found returns IPAddress.None
			/// </summary>
			/// <param name="str">host name e.g l.google.com</param>
			/// <returns></returns>
		internal static IPAddress FindCachedHost(string str)
		{
			// Returns the first cached IP for the host in list order, or IPAddress.None when no
			// entry matches.
			foreach(DNSCache dnscach in dnscache_)
			{
				if(dnscach.host == str)
				{
					return dnscach.ip;
				}
			}
			return IPAddress.None;
		}

        internal static bool FindCachedHostAndIP(string str,IPAddress ip)
        {
            foreach(DNSCache dnscach in dnscache_)
            {
                if(dnscach.host == str && dnscach.ip.Equals(ip))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Rotates the host's entries: its first entry is moved to the end of the list, and the
        /// search then returns the first entry for that host. Example with A1 then A2 cached for
        /// host A: the list becomes A2, A1 and A2 is returned, and the next call returns A1. With a
        /// single entry that entry comes back again; with none, null.
        /// </summary>
        internal static DNSCache next(string host)
        {
            bool found = false;
            DNSCache cache = null;
            for (int i = 0; i < dnscache_.Count; i++)
            {
                DNSCache data = dnscache_[i];
                if (data.host == host)
                {
                    cache = data;
                    dnscache_.RemoveAt(i);
                    found = true;
                    break;
                }
            }

            if (found && dnscache_ != null)
            {
                dnscache_.Add(cache);
            }
            foreach (DNSCache entry in dnscache_)
            {
                if (entry.host == host)
                {
                    return entry;
                }
            }
            return null;
        }


			
			/// <summary>
			/// looks through the dns hostname ip cache and removes
			/// </summary>
			/// <param name="host"></param>
			/// <param name="ip"></param>
        internal static void RemoveCachedHost(string host, IPAddress ip)
        {
            // A null or empty host matches any host; only the first entry whose IP equals ip is
            // removed, and the loop stops there.
            for (int i = 0; i < dnscache_.Count; i++)
            {
                DNSCache cached = dnscache_[i];
                if (string.IsNullOrEmpty(host) || cached.host.Equals(host))
                {
                    if (cached.ip.Equals(ip))
                    {
                        dnscache_.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        private static void AddCachedHost(string host, IPAddress ip)
        {
            // An exact host and IP pair already cached is skipped, so repeated resolutions add no
            // duplicates.
            if (FindCachedHostAndIP(host, ip))
            {
                return;
            }
            Debug.LogError(" AddCachedHost ");
            DNSCache dnsCache = new DNSCache();
            dnsCache.host = host;
            dnsCache.ip = ip;
            dnscache_.Add(dnsCache);
        }
        internal static int DnsCacheSize()
        {
            return dnscache_.Count;
        }
		
		/// <summary>
		/// Takes the IP as a uint with the first octet in the highest byte, as IpAddressToIP
		/// produces. On a little-endian host HostToNetworkOrder swaps it so that the IPAddress
		/// constructor reads the octets in order: 167772161 becomes 10.0.0.1.
		/// </summary>
		public static TalkSocketAddress CreateTalkSocketAddress(uint ipint,ushort port)
		{
			TalkSocketAddress addr = null;
			IPAddress IP_ = new IPAddress((uint)IPAddress.HostToNetworkOrder((int)ipint));
			// Lookup is by IP and port only. A hit is moved to the head and the same object is
			// returned, so every holder sees any later SetPort or SetIP made through another
			// reference.
			lock (recSocketAddressList_) {
                foreach (TalkSocketAddress recAddr in recSocketAddressList_) {
                    if (object.Equals(recAddr.ip(), IP_) && recAddr.port() == port) {
                        addr = recAddr;
                        // The break right after changing the list is required, because continuing
                        // the foreach after Remove would make the enumerator throw.
                        recSocketAddressList_.Remove(recAddr);
                        recSocketAddressList_.Insert(0, recAddr);
                        break;
                    }
                }
                // With no match a new object is created and put at the head; nothing in this class
                // removes entries from the list.
                if (addr == null) {
                    addr = new TalkSocketAddress(IP_, port);
                    recSocketAddressList_.Insert(0, addr);
                }
            }
			return addr;
		}
		public static TalkSocketAddress CreateTalkSocketAddress(IPAddress ipAddr,ushort port)
		{
			TalkSocketAddress addr = null;
			lock (recSocketAddressList_) {
                foreach (TalkSocketAddress recAddr in recSocketAddressList_) {
                    if (object.Equals(recAddr.ip(), ipAddr) && recAddr.port() == port) {
                        addr = recAddr;
                        recSocketAddressList_.Remove(recAddr);
                        recSocketAddressList_.Insert(0, recAddr);
                        break;
                    }
                }
                if (addr == null) {
                    addr = new TalkSocketAddress(ipAddr, port);
                    recSocketAddressList_.Insert(0, addr);
                }
            }
			return addr;
		}
		public static TalkSocketAddress CreateTalkSocketAddress(string addr,ushort port)
		{
			// Dotted IP text goes through the uint overload, so its result has an empty hostname;
			// any other text is treated as a hostname and matched by hostname and port.
			if (IsStringIpInCorrectForm(addr)) {
				uint ip = StringToIP(addr);
				return CreateTalkSocketAddress(ip,port);
			} else {
				TalkSocketAddress tempAddr = null;
				lock (recSocketAddressList_) {
                    for (int i = 0; i < recSocketAddressList_.Count; i++) {
                        TalkSocketAddress curAddress = recSocketAddressList_[i];
                        if (curAddress.hostname() == addr && curAddress.port() == port) {
                            tempAddr = curAddress;
                            // promote the found entry to head of the socket address list
                            // adn remove from list
                            recSocketAddressList_.Remove(curAddress);
                            // insert at head of the list
                            recSocketAddressList_.Insert(0, curAddress);
                            break;
                        }
                    }
                    if (tempAddr == null) {
                        // A new hostname address resolves through DNS in its constructor while
                        // this lock is held, so other factory calls wait for the lookup.
                        tempAddr = new TalkSocketAddress(addr, port);
						// add the Address entry at the head of the list;
						recSocketAddressList_.Insert(0, tempAddr);
                    }
                }
                return tempAddr;
            }
        }

        public void Clear()
        {
            // Only hostname and port are reset; ip_ and RemoteEndPoint are left as they were.
            hostname_ = string.Empty;
            port_ = 0;
        }
        public void SetIP(IPAddress ip) {
			// Setting a literal IP drops any hostname, so IPAsString and EqualIPs fall back to the
			// address; the endpoint uses the current port_.
			hostname_ = string.Empty;
			this.ip_ = ip;
			RemoteEndPoint = new IPEndPoint(ip,port_);
		}
        public void SetIP(string hostname, bool use_dns = true)
        {
            // Resolves at once; on failure ip_ becomes IPAddress.None while the hostname is kept
            // and RemoteEndPoint keeps its earlier value.
            hostname_ = hostname;
            if (!Resolve(false, use_dns))
            {
                ip_ = IPAddress.None;
            }
        }

        public void SetResolvedIP(IPAddress ip)  
		{
			// Changes only ip_; RemoteEndPoint is not rebuilt.
			this.ip_ = ip;
        }
        public void SetPort(ushort port)
        {
            // RemoteEndPoint is not rebuilt here, so it keeps the old port until SetIP or Resolve
            // runs.
            this.port_ = port;
        }
        // properties
        public IPAddress ip() {
            return ip_;
        }
        public ushort port() {
            return port_;	
        }
        public string hostname() {
            return hostname_;
        }
        public AddressFamily Family() {
            // With no IP set, IPv4 is reported.
            if (ip_ == null) {
                return AddressFamily.InterNetwork;
            }
            return ip_.AddressFamily;
        }
        // opaque In Network
        public string IPAsString() {
            // The hostname wins over the IP when both are set.
            if (!string.IsNullOrEmpty(hostname_)) {
                return hostname_;
            } else {
                return ip_.ToString();
            }
        }
        public string PortAsString() {
            return port_.ToString();
        }
        public override string ToString() {
			StringBuilder builder = new StringBuilder();
            builder.Append(IPAsString());
            builder.Append(":");
            builder.Append(port_);
			return builder.ToString();
        }
        public bool IsAny() {
            // Returns true for every address, which makes IsNil always true and IsUnresolved the
            // same as having a hostname.
            return true;
        }
        public bool IsNil() {
            return IsAny();
        }

		public bool IsUnresolved() {
            return IsAny() && !string.IsNullOrEmpty(hostname_);
        }
        public bool Resolve(bool force = false, bool use_dns = true)
        {
            // An empty hostname counts as success without touching ip_.
            if (string.IsNullOrEmpty(hostname_))
            {
                Debug.LogError("nothing to resolve");
                return true;
            }
			else if (!force && !IsAny() )
			{
				// IsAny always returns true, so this branch is not reached and a lookup runs
				// whenever a hostname is set, even with force false.
				Debug.LogError("already resolved");
				return true;
			}
			try{
				// This is a blocking DNS lookup; any exception, including a failure to resolve,
				// makes Resolve log and return false.
				var hostEntry = Dns.GetHostAddresses(hostname_);
				ReShuffle(hostEntry);
				if(hostEntry==null||hostEntry.Length<1){
					Debug.LogError("adress is Null");
					return false;
				}
				// Every returned address is cached under this hostname, not only the one chosen.
				foreach(var address in hostEntry){
						Debug.LogError("address :" + address.ToString());
                        AddCachedHost(hostname_, address);
					}
					// After the shuffle the first address is a random pick among those returned;
					// it sets both ip_ and RemoteEndPoint with the current port.
					IPAddress ipAdd = hostEntry[0];
					RemoteEndPoint = new IPEndPoint(ipAdd, port_);
					ip_ = ipAdd;
				}
			catch(Exception e)
			{
				Debug.LogError("==============" + e.ToString());
				return false;
			}
            return true;
        }
        private bool EqualIPs(TalkSocketAddress addr)
        {
            // Addresses match when their IPs are equal, or when this one has a non-empty hostname
            // equal to the other's, even if the IPs differ.
            return (ip_.Equals(addr.ip())) || (!string.IsNullOrEmpty(hostname_) && hostname_ == addr.hostname_);
        }
        private bool EqualPorts(TalkSocketAddress addr)
        {
            return port_ == addr.port_;
        }
        public int Hash()
        {
            int h = 0;
            //set hash for addr
            h ^= ip_.GetHashCode();
            // The port is repeated in both halves of the int before the XOR with the IP hash: port
            // 80 contributes 0x00500050.
            h ^= port_ | (port_ << 16);
            return h;
        }

        private int Size_()
        {
            return sizeof(int)* 2;
        }
        // helper method to reshuffle the given IpAddress array 
        private void ReShuffle(IPAddress[] texts) {
			// Fisher–Yates shuffle in place: position i swaps with a random index from i to the
			// end. The seed is the current second, 0 to 59.
			System.Random rand = new System.Random(DateTime.Now.Second);
			for (int i=0; i < texts.Length; i++) {
				IPAddress tmp = texts[i];
				int j = rand.Next(i, texts.Length);
				texts[i] = texts[j];
				texts[j] = tmp;
			}
		}
		
		#region IEquatable implementation
		/// <summary>
		/// Equality needs matching IPs (or hostnames, as EqualIPs allows) and equal ports.
		/// </summary>
		public bool Equals (TalkSocketAddress other)
		{
			return EqualIPs(other)  && EqualPorts(other);
		}
		#endregion
	public bool LessThan(TalkSocketAddress other) {
            // Orders by hostname with string.CompareTo, then by port; IPs are not compared, so two
            // addresses with empty hostnames are ordered by port alone.
            if (hostname_.CompareTo(other.hostname_) < 0) {
                return true;
            }
            if (other.hostname_.CompareTo(hostname_) < 0) {
                return false;
            }
		return port_ < other.port_;
	}
    }
}
