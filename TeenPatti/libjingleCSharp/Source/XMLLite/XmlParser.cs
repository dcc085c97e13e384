using System.Collections.Generic;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.XMLLite
{
///////////////////////////////////////////////////////////////////////////////
// XmlParser
// Feeds the bytes to Expat and hands its events on to the XmlParseHandler,
// resolving prefixed names with the xmlns declarations in scope.
///////////////////////////////////////////////////////////////////////////////
	public class XmlParser : XmlParseContext
	{
		/// <summary>
		/// Every method below calls handler_ without a null check, so a parser is only usable with
		/// a handler.
		/// </summary>
		private XmlParseHandler handler_;
		private Expat expat_;
		/// <summary>
		/// Holds one entry per open element, even when the element declares nothing, so each
		/// EndElement pop matches its StartElement push.
		/// </summary>
		private List<Dictionary<string, string>> scopes_ = new List<Dictionary<string, string>>();	// prefix -> namespace, one per open element
		private XML_Error error_ = XML_Error.XML_ERROR_NONE;

		public XmlParser(XmlParseHandler handler)
		{
			handler_ = handler;
		}

		// The first error raised stops the parse and goes to the handler.
		public XML_Error RaiseError
		{
			get { return error_; }
			set
			{
				// Only the first error is kept and reported. Later raises are ignored, and setting
				// NONE never clears an error; only Reset does.
				if (error_ == XML_Error.XML_ERROR_NONE && value != XML_Error.XML_ERROR_NONE)
				{
					error_ = value;
					handler_.Error(this, value);
				}
			}
		}

		public bool Parse(byte[] data, int len, bool isFinal)
		{
			if (expat_ == null)
			{
				// made here, on the thread that parses, which is where Expat posts its events
				expat_ = new Expat(this);
				expat_.StartElement += OnStartElement;
				expat_.EndElemnt += OnEndElement;
				expat_.CharacterData += OnCharacterData;
			}
			expat_.Parse(data, len);
			// Stays false after any earlier error until Reset, even if this chunk parsed.
			return error_ == XML_Error.XML_ERROR_NONE;
		}

		public void Reset()
		{
			if (expat_ != null)
			{
				// Handlers are unhooked before disposing so the old Expat cannot reach this parser
				// after Reset.
				expat_.StartElement -= OnStartElement;
				expat_.EndElemnt -= OnEndElement;
				expat_.CharacterData -= OnCharacterData;
				expat_.Dispose();
				expat_ = null;
			}
			scopes_.Clear();
			error_ = XML_Error.XML_ERROR_NONE;
		}

		private void OnStartElement(object sender, StartElementEventArgs e)
		{
			// After an error, events are dropped, so the handler sees nothing past the failure.
			if (error_ != XML_Error.XML_ERROR_NONE)
				return;

			Dictionary<string, string> scope = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> att in e.atts)
			{
				if (att.Key == XmlConstants.STR_XMLNS)
					scope[XmlConstants.STR_EMPTY] = att.Value;
				else if (att.Key.StartsWith(XmlConstants.STR_XMLNS + ":"))
					scope[att.Key.Substring(XmlConstants.STR_XMLNS.Length + 1)] = att.Value;
			}
			// Pushed before the handler runs so the element's own names resolve against its own
			// declarations.
			scopes_.Add(scope);
			handler_.StartElement(this, e.name, e.atts);
		}

		private void OnEndElement(object sender, EndElementEventArgs e)
		{
			if (error_ != XML_Error.XML_ERROR_NONE)
				return;

			// the scope goes first: the handler may reset the parser
			scopes_.RemoveAt(scopes_.Count - 1);
			handler_.EndElement(this, e.name);
		}

		private void OnCharacterData(object sender, CharacterDataEventArgs e)
		{
			if (error_ != XML_Error.XML_ERROR_NONE)
				return;

			// Expat posts 0 as the length; the text is all of it
			handler_.CharacterData(this, e.text, e.text.Length);
		}

		public QName ResolveQName(string qname, bool isAttr)
		{
			// With no colon, IndexOf gives -1, so local is the whole name: "body" gives prefix ""
			// and local "body"; "stream:features" gives "stream" and "features".
			int colon = qname.IndexOf(':');
			string prefix = (colon < 0) ? XmlConstants.STR_EMPTY : qname.Substring(0, colon);
			string local = qname.Substring(colon + 1);

			if (colon < 0 && local == XmlConstants.STR_XMLNS)
				return XmlElement.QN_XMLNS;
			if (prefix == XmlConstants.STR_XMLNS)
				return new QName(XmlConstants.NS_XMLNS, local);
			if (prefix == XmlConstants.STR_XML)
				return new QName(XmlConstants.NS_XML, local);
			// An unprefixed attribute is in no namespace, never the default one.
			if (colon < 0 && isAttr)
				return new QName(XmlConstants.STR_EMPTY, local);

			// Innermost scope first, so inner declarations shadow outer ones.
			for (int i = scopes_.Count - 1; i >= 0; i--)
			{
				string ns;
				if (scopes_[i].TryGetValue(prefix, out ns))
					return new QName(ns, local);
			}
			// An unprefixed element with no default declared falls into no namespace; an
			// undeclared prefix gives QN_EMPTY.
			return (colon < 0) ? new QName(XmlConstants.STR_EMPTY, local) : XmlElement.QN_EMPTY;
		}
	};
}
