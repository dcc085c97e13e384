using System;
using System.Text;

namespace libjingleCSharp.Source.XMLLite
{
#region "QName"
///////////////////////////////////////////////////////////////////////////////
// XMLLite
// Qualified names and convenience functions
///////////////////////////////////////////////////////////////////////////////
	public class QName : IEquatable<QName>, System.IComparable<QName>
	{
	#region "Data"
		/// <summary>
		/// Compared by value, so an unregistered entry equals a registered one with the same parts.
		/// A null argument throws.
		/// </summary>
		public class Data : IEquatable<Data>
		{
		#region private methods and variables
			private string namespace_;
			private string localPart_;
		#endregion
			
			public Data(string ns, string local) 
			{
				namespace_ = ns;
				localPart_ = local;
			}

			public string NameSpace
			{
				get
				{
					return namespace_;
				}
			}

			public string LocalPort
			{
				get
				{
					return localPart_;
				}
			}

			public bool Equals(Data other)
			{
				if (namespace_.Equals(other.namespace_) && localPart_.Equals(other.localPart_))
					return true;
				return false;
			}
		};
		#endregion

		private QName.Data data_;

	#region "Constructor"
		
		//Constructs a qualified name with no namespace and empty localpart.
		public QName()
		{
			data_ = new Data(XmlConstants.STR_EMPTY, XmlConstants.STR_EMPTY);
		}

		public QName(QName qname)
		{
			data_ = qname.data_;
		}

		/// <summary>
		/// With add set to true, the name is registered in the shared table, so later lookups of
		/// the same name return this same Data.
		/// </summary>
		public QName(bool add, string ns, string local)
		{
			if (add)
				data_ = Add(ns, local);
			else
				data_ = AllocateOrFind(ns, local);
		}

		// Constructs a qualified name merging a namespace and local part
		public QName(string ns, string local)
		{
			data_ = AllocateOrFind(ns, local);
		}

		// Construct a qualified name by parsing a merged or local name
		public QName(string mergedOrLocal)
		{
			data_ = AllocateOrFind(QName_Namespace(mergedOrLocal),
								   QName_LocalPart(mergedOrLocal));
		}
	#endregion

	#region "QName_table"
		// Hashes the namespace and local name of a qualified name. The current
		// implementation does not consider any namespace prefix because you cannot
		// use it to compare qualified names anyway.
		private static int bits = 12;
		/// <summary>
		/// Only the namespace length counts, plus the first local.Length UTF-8 bytes of the local
		/// part. Overflow wraps. For a namespace of length 3 and local "ab": 303*19+97=5854, then
		/// 5854*19+98=111324.
		/// </summary>
		private static int QName_Hash(string ns, string local)
		{
			int ret = ns.Length * 101;
			byte[] localData = Encoding.UTF8.GetBytes(local);
			int localLen = local.Length;
			int i;

			for (i = 0; i < localLen; ++i)
			{
				ret *= 19;
				ret += (int)(Convert.ToChar(localData[i]));
			}

			return ret;
		}

		public static Data[] Qname_Table
		{
			get
			{
				if (qname_table == null)
				{
				  // 1 << 12 slots. The table never grows, so at most 4096 names can be registered.
				  qname_table = new Data[1 << bits];
				}
				return qname_table;
			}
		}
		private static QName.Data [] qname_table;

		// Returns the registered entry for the name if there is one,
		// otherwise a new unregistered entry.
		private static Data AllocateOrFind(string ns, string local)
		{
			int hash = QName_Hash(ns, local);
			// The step is forced odd. Against a power-of-two table, an odd step visits every slot
			// before repeating.
			int step = (hash >> (bits - 1)) | 1;

			Data [] table = Qname_Table;

			while (true)
			{
				// The mask keeps the index within 0..4095, even when the hash is negative.
				hash = hash & ((1 << (bits & 31)) - 1);
				// Names that are not found are not stored, so lookups never fill the table.
				if (table[hash] == null)
					return new Data(ns, local);

				if (table[hash].LocalPort.Equals(local) && table[hash].NameSpace.Equals(ns))
					return table[hash];

				hash += step;
			}
		}

		private static Data Add(string ns, string local)
		{
			int hash = QName_Hash(ns, local);
			int step = (hash >> (bits - 1)) | 1;

			Data[] table = Qname_Table;

			while (true)
			{
				hash &= (1 << (bits & 31)) - 1;
				if (table[hash] == null)
				{
					table[hash] = new Data(ns, local);
					return table[hash];
				}

				if (table[hash] != null && table[hash].LocalPort.Equals(local)
					&& table[hash].NameSpace.Equals(ns))
					return table[hash];

				hash += step;
			}
		}

		/// <summary>
		/// Splits at the last colon, so "jabber:client:message" gives the namespace "jabber:client"
		/// and the local part "message".
		/// </summary>
		private static string QName_LocalPart(string name)
		{
			int colon = name.LastIndexOf(':');
			if (colon == -1)
				return name;

			return name.Substring(colon + 1);
		}

		private static string QName_Namespace(string name)
		{
			int colon = name.LastIndexOf(':');
			if (colon == -1)
				return XmlConstants.STR_EMPTY;

			return name.Substring(0, colon);
		}
	#endregion
		// The namespace for a qualified name.
		public string Namespace
		{
			get
			{
				return data_.NameSpace;
			}
		}

		// The local part for a qualified name.
		public string LocalPart
		{
			get
			{
				return data_.LocalPort;
			}
		}

		// Returns the merged name.
		public string Merged()
		{
			if (data_.NameSpace.Equals(XmlConstants.STR_EMPTY))
				return data_.LocalPort;

			string ret = data_.NameSpace + ":" + data_.LocalPort;
			return ret;
		}

		public bool Equals(QName other)
		{
			if (CompareTo(other) == 0)
				return true;
			return false;
		}
		
	#region "operators"
		/// <summary>
		/// Orders by local part, then by namespace. A null argument throws.
		/// </summary>
		public int CompareTo(QName other)
		{
			if(data_.Equals(other.data_))
				return 0;

			int ret = data_.LocalPort.CompareTo(other.data_.LocalPort);
			if (ret != 0)
				return ret;

			return data_.NameSpace.CompareTo(other.data_.NameSpace);
		}
		
		/// <summary>
		/// Two nulls are equal; a null and a non-null are never equal.
		/// </summary>
		public static bool operator ==(QName a, QName b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if ((object)a != null && (object)b != null)
				return a.Equals(b);

			return false;
		}
		
		public static bool operator !=(QName a, QName b)
		{
			return !(a == b);
		}

	#endregion
	}
#endregion
}
