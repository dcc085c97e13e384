/*
 * Prints an XmlElement tree into a StringBuilder, keeping a stack of prefix/namespace pairs.
 * PrintXml seeds the stack with the pairs declared outside. PrintElement pushes the element's own
 * xmlns attributes and any declarations its names still lack, writes the tags and children, then
 * pops back to where it began. NsFor and PrefixFor search from the innermost entry, so an inner
 * binding hides an outer one. Element names use only the default namespace, while attributes use a
 * prefix or none.
 */
using System.Collections.Generic;
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.XMLLite
{
///////////////////////////////////////////////////////////////////////////////
// XmlPrinter
// Writes an element as XML text. xmlns holds xmlnsCount prefix/namespace pairs
// already declared around it (e.g. by the stream); any other namespace is
// declared on the element that first needs it.
///////////////////////////////////////////////////////////////////////////////
	public class XmlPrinter
	{
		private StringBuilder pout_;
		private List<KeyValuePair<string, string>> xmlns_ = new List<KeyValuePair<string, string>>();	// prefix -> namespace, innermost last

		public static void PrintXml(StringBuilder pout, XmlElement element, string[] xmlns, int xmlnsCount)
		{
			XmlPrinter printer = new XmlPrinter();
			printer.pout_ = pout;
			for (int i = 0; i < xmlnsCount; i++)
			{
				// xmlns is a flat array of pairs: entry 2i is the prefix and 2i+1 the namespace,
				// so an xmlnsCount of 2 reads four strings.
				printer.xmlns_.Add(new KeyValuePair<string, string>(xmlns[2 * i], xmlns[2 * i + 1]));
			}
			printer.PrintElement(element);
		}

		private void PrintElement(XmlElement element)
		{
			// This is the stack size on entry; everything pushed for this element and its children
			// is removed at the end, so siblings never see its declarations.
			int frame = xmlns_.Count;

			// the declarations the element carries
			for (XmlAttr attr = element.FirstAttr(); attr != null; attr = attr.NextAttr)
			{
				// Declarations the element already carries are recorded before its names are
				// checked, so they are not declared a second time; they are printed with the other
				// attributes.
				if (attr.Name == XmlElement.QN_XMLNS)
					xmlns_.Add(new KeyValuePair<string, string>(XmlConstants.STR_EMPTY, attr.Value));
				else if (attr.Name.Namespace == XmlConstants.NS_XMLNS)
					xmlns_.Add(new KeyValuePair<string, string>(attr.Name.LocalPart, attr.Value));
			}

			// and those its names still need
			List<KeyValuePair<string, string>> newXmlns = new List<KeyValuePair<string, string>>();
			// An element whose namespace is not the current default gets its own default
			// declaration, never a prefix. For example, a child in a different namespace from its
			// parent prints xmlns="..." on its own tag.
			if (PrefixFor(element.Name().Namespace, false) == null)
				Declare(XmlConstants.STR_EMPTY, element.Name().Namespace, newXmlns);
			for (XmlAttr attr = element.FirstAttr(); attr != null; attr = attr.NextAttr)
			{
				if (PrefixFor(attr.Name.Namespace, true) == null)
				{
					// Prefixes are tried from ns2 upward, skipping any already bound, e.g. with
					// ns2 in scope the next one is ns3. A later attribute in the same namespace
					// finds the prefix just declared and reuses it.
					int i = 2;
					while (NsFor("ns" + i) != null)
						i++;
					Declare("ns" + i, attr.Name.Namespace, newXmlns);
				}
			}

			string name = Format(element.Name(), false);
			pout_.Append('<').Append(name);
			for (XmlAttr attr = element.FirstAttr(); attr != null; attr = attr.NextAttr)
			{
				pout_.Append(' ').Append(Format(attr.Name, true)).Append("=\"").Append(Escape(attr.Value, true)).Append('"');
			}
			foreach (KeyValuePair<string, string> decl in newXmlns)
			{
				// An empty key is the default namespace and prints as xmlns="..."; any other key
				// prints as xmlns:key="...".
				pout_.Append(decl.Key.Length == 0 ? " xmlns=\"" : " xmlns:" + decl.Key + "=\"").Append(Escape(decl.Value, true)).Append('"');
			}

			if (element.FirstChild() == null)
			{
				pout_.Append("/>");
			}
			else
			{
				pout_.Append('>');
				for (XmlChild child = element.FirstChild(); child != null; child = child.NextChild)
				{
					if (child.IsText())
						pout_.Append(Escape(child.AsText().Text, false));
					else
						PrintElement(child.AsElement());
				}
				pout_.Append("</").Append(name).Append('>');
			}

			xmlns_.RemoveRange(frame, xmlns_.Count - frame);
		}

		private void Declare(string prefix, string ns, List<KeyValuePair<string, string>> newXmlns)
		{
			xmlns_.Add(new KeyValuePair<string, string>(prefix, ns));
			newXmlns.Add(new KeyValuePair<string, string>(prefix, ns));
		}

		// The namespace a prefix stands for here; null if it is not declared.
		private string NsFor(string prefix)
		{
			for (int i = xmlns_.Count - 1; i >= 0; i--)
			{
				if (xmlns_[i].Key == prefix)
					return xmlns_[i].Value;
			}
			// With no declaration in scope, the empty prefix means no namespace, so an element in
			// no namespace needs no declaration at the top.
			return (prefix.Length == 0) ? XmlConstants.STR_EMPTY : null;
		}

		// A prefix that stands for ns here (attributes take no default namespace); null if there is none.
		private string PrefixFor(string ns, bool isAttr)
		{
			if (ns == XmlConstants.NS_XML)
				return XmlConstants.STR_XML;
			if (ns == XmlConstants.NS_XMLNS)
				return XmlConstants.STR_XMLNS;
			if (isAttr && ns.Length == 0)
				return XmlConstants.STR_EMPTY;
			if (!isAttr)
				return (NsFor(XmlConstants.STR_EMPTY) == ns) ? XmlConstants.STR_EMPTY : null;
			for (int i = xmlns_.Count - 1; i >= 0; i--)
			{
				// The NsFor check skips a prefix that an inner declaration has since bound to a
				// different namespace.
				if (xmlns_[i].Value == ns && xmlns_[i].Key.Length > 0 && NsFor(xmlns_[i].Key) == ns)
					return xmlns_[i].Key;
			}
			return null;
		}

		private string Format(QName name, bool isAttr)
		{
			string prefix = PrefixFor(name.Namespace, isAttr);
			// prefix cannot be null here, because PrintElement has already declared a prefix for
			// every name before formatting it.
			return (prefix.Length == 0) ? name.LocalPart : prefix + ":" + name.LocalPart;
		}

		private static string Escape(string text, bool isAttr)
		{
			// & is replaced first so that the ampersands of the entities added after it are not
			// escaped again.
			text = text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
			// Quotes are escaped only in attribute values, which are written between double
			// quotes.
			return isAttr ? text.Replace("\"", "&quot;").Replace("'", "&apos;") : text;
		}
	};
}
