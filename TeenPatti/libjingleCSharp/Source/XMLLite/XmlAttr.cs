using System;

namespace libjingleCSharp.Source.XMLLite
{
#region "XmlAttr"
///////////////////////////////////////////////////////////////////////////////
// XmlAttr
// An attribute on an XML element.
// Can be used to iterate over attributes of an element,
// and accessed from XmlElement in a pretty way.
//
// feel free to improve this class - nothing obvious
// happens if we change the implementation within the interface - 
// all this information is completely internal
//
///////////////////////////////////////////////////////////////////////////////
	public class XmlAttr : IDisposable
	{
		// Probably only useful in XmlElement.
		private XmlAttr pNextAttr_;
		private QName name_;
		private string value_;
		
		public XmlAttr(QName name, string value)
		{
			pNextAttr_ = null;
			name_ = name;
			value_ = value;
		}
		
		public XmlAttr(XmlAttr att)
		{
			// The copy starts unlinked, so it is never part of the source attribute's chain.
			pNextAttr_ = null;
			name_ = att.name_;
			value_ = att.value_;
		}

		/// <summary>
		/// Attributes form a singly linked list through this link, and null ends it.
		/// </summary>
		public XmlAttr NextAttr
		{
			get { return pNextAttr_; }
			set { pNextAttr_ = value; }
		}

		public  QName Name
		{
			get { return name_; }
			set { name_ = value; }
		}
		
		public string Value
		{
			get { return value_; }
			set { value_ = value;}
		}

		/// <summary>
		/// Both methods are empty, so calling them releases nothing.
		/// </summary>
		public void Destructor()
		{
		}

		public void Dispose()
		{
		}
	};
#endregion
}
