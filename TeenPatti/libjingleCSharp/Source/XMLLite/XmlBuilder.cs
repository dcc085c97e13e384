/*
 * Builds an XmlElement tree from parser callbacks. StartElement turns each start tag into an
 * element, appends it to the current element and pushes the old current element onto a parent
 * stack; EndElement pops that stack to return to the parent. Character data goes to the current
 * element as merged text. An error or Reset drops the partial tree, after which CreateElement and
 * BuiltElement return null.
 */
using System.Linq;
using System.Collections.Generic;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.XMLLite
{
#region "XmlBuilder"
///////////////////////////////////////////////////////////////////////////////
// XmlBuilder
// XmlParseHandler that builds XmlElement objects from parse events.
///////////////////////////////////////////////////////////////////////////////
	internal class XmlBuilder : XmlParseHandler
	{
		private XmlElement pelCurrent_, pelRoot_;
		private List<XmlElement> pvParents_;

		public XmlBuilder()
		{
			pvParents_ = new List<XmlElement>();
		}

		/// <summary>
		/// Returns null when the element name or any attribute name resolves to QN_EMPTY, and the
		/// caller then reports a syntax error; attributes are added in dictionary order.
		/// </summary>
		public static XmlElement BuildElement(XmlParseContext pctx, string name, Dictionary<string, string> atts)
		{
			QName qname = new QName(pctx.ResolveQName(name, false));
			if (qname == XmlElement.QN_EMPTY)
				return null;

			XmlElement newElement = new XmlElement(qname);
			if (atts == null)
				return newElement;

			talk_base.HashSet<QName> h_qname = new talk_base.HashSet<QName>();

			for( int i = 0 ; i < atts.Count ; i++ )
			{
				QName attr_name = new QName(pctx.ResolveQName(atts.ElementAt(i).Key, true));
				if (attr_name == XmlElement.QN_EMPTY)
					return null;

				if (attr_name.Namespace.Length > 0)
				{
					h_qname.Add(attr_name);
				}
				newElement.AddAttr(attr_name, atts.ElementAt(i).Value);
			}
			return newElement;
		}

		public virtual void StartElement(XmlParseContext pctx,
								 string name, Dictionary<string, string> atts)
		{
			XmlElement newElement = BuildElement(pctx, name, atts);
			if (newElement == null)
			{
				pctx.RaiseError = XML_Error.XML_ERROR_SYNTAX;
				return;
			}

			if (pelCurrent_ == null)
			{
				// This is the first element
				pelCurrent_ = newElement;
				pelRoot_ = newElement;
				// The root's parent is pushed as null, so closing the root sets pelCurrent_ back
				// to null.
				pvParents_.Add(null);
			}
			else
			{
				pelCurrent_.AddElement(newElement);
				pvParents_.Add(pelCurrent_);
				pelCurrent_ = newElement;
			}
		}

		public virtual void EndElement(XmlParseContext pctx, string name)
		{
			XmlElement top = pvParents_[pvParents_.Count - 1];
			pelCurrent_ = top;
			pvParents_.Remove(top);
		}

		public virtual void CharacterData(XmlParseContext pctx, string text, int len)
		{
			// Text seen while no element is open is dropped.
			if (pelCurrent_ != null)
				pelCurrent_.AddParsedText(text.ToCharArray(), len);
		}

		public virtual void Error(XmlParseContext pctx, XML_Error msg)
		{
			pelRoot_ = null;
			pelCurrent_ = null;
			pvParents_.Clear();
		}

		public void Reset()
		{
			pelCurrent_ = null;
			pelRoot_ = null;
			pvParents_.Clear();
		}

		public XmlElement CreateElement()
		{
			return pelRoot_;
		}

		public XmlElement BuiltElement()
		{
			return pelRoot_;
		}
	};
#endregion
}
