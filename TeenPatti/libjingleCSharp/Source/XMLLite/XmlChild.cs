/*
 * Base type for the nodes in an element's child list: each node holds the link to its next
 * sibling, and callers ask IsText before choosing AsElement or AsText, which subclasses answer
 * through the protected Impl methods. XmlConstants holds the shared strings, including the empty
 * string used as a not-found result.
 */
using System;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.XMLLite
{
#region "XmlChild"
///////////////////////////////////////////////////////////////////////////////
// XmlChild
// Abstract base class for child nodes.
///////////////////////////////////////////////////////////////////////////////
	public abstract class XmlChild : IDisposable
	{
		protected XmlChild() 
		{
			pNextChild_ = null;
		}

		/// <summary>
		/// Set by the parent element's list operations; null marks the last child.
		/// </summary>
		public XmlChild NextChild
		{
			get { return pNextChild_;}
			set { pNextChild_ = value;}
		}
		
		public bool IsText()
		{
			return IsTextImpl();
		}

		public XmlElement AsElement()
		{
			return AsElementImpl();
		}

		public XmlText AsText()
		{
			return AsTextImpl();
		}


		protected abstract bool IsTextImpl();
		protected abstract XmlElement AsElementImpl();
		protected abstract XmlText AsTextImpl();
		XmlChild pNextChild_;

		public void Dispose()
		{
		}
	};
#endregion

	/// <summary>
	/// Static fields rather than constants, so each reference reads the same shared string objects.
	/// </summary>
	public class XmlConstants
	{
		public XmlConstants() {}
		public static string STR_EMPTY = string.Empty;
		public static string NS_XML = "http://www.w3.org/XML/1998/namespace";
		public static string NS_XMLNS = "http://www.w3.org/2000/xmlns/";
		public static string STR_XMLNS = "xmlns";
		public static string STR_XML = "xml";
		public static string STR_VERSION = "version";
		public static string STR_ENCODING = "encoding";
	}
}
