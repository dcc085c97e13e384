/*
 * Keeps an XML element as a qualified name plus two singly linked lists, one of attributes and one
 * of child nodes, each with a head and a tail pointer. Children are elements or text nodes chained
 * through XmlChild.NextChild, so a parent walks its own list and a child's NextElement-style
 * methods walk on through its later siblings. New nodes are appended at the tail, consecutive text
 * is merged into one text node, and the depth overloads let a builder append to the most recently
 * opened descendant. Text and attribute lookups return XmlConstants.STR_EMPTY rather than null
 * when nothing matches.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMLLite;

namespace libjingleCSharp.Interfaces.XMLLite
{
	public class XmlElement : XmlChild
	{
		/// <summary>
		/// Built with add set to true, so these names are entered in QName's shared table and later
		/// QNames for the same names reuse the same entry.
		/// </summary>
		public static QName QN_EMPTY = new QName(true, XmlConstants.STR_EMPTY, XmlConstants.STR_EMPTY);
		public static QName QN_XMLNS = new QName(true, XmlConstants.STR_EMPTY, XmlConstants.STR_XMLNS);
		private QName name_;
		/// <summary>
		/// Head and tail of the attribute list; both are null when there are no attributes, and
		/// otherwise the tail's NextAttr is null.
		/// </summary>
		private XmlAttr pFirstAttr_, pLastAttr_;
		/// <summary>
		/// Head and tail of the child list, kept with the same rule, so appending needs no walk.
		/// </summary>
		private XmlChild pFirstChild_, pLastChild_;
		private bool cdata_;

		public XmlElement(QName name)
		{
			name_ = name;
			pFirstAttr_ = null;
			pLastAttr_ = null;
			pFirstChild_ = null;
			pLastChild_ = null;
		}

	/// <summary>
	/// Deep copy: attributes are copied one by one, and child text and elements are copied
	/// recursively, so the copy shares no list nodes with the source.
	/// </summary>
	public XmlElement(XmlElement elt)
	{
		name_ = (elt.name_);
		pFirstAttr_ = (null);
		pLastAttr_ = null;
		pFirstChild_ = null;
		pLastChild_ = null;
		XmlAttr att;
		XmlAttr last_att = null;
		XmlAttr prev_att = null;

		for (att = (elt.pFirstAttr_); att != null; att = att.NextAttr)
		{
			last_att = new XmlAttr(att);
			if (prev_att == null) 
			{
				pFirstAttr_ = (last_att);
			}
			else
			{
				prev_att.NextAttr = (last_att);
			}
			prev_att = last_att;
		}
		pLastAttr_ = (last_att);

		XmlChild child;
		XmlChild last_child = null;
		XmlChild prev_child = null;

		for (child = (elt.pFirstChild_); child != null; child = child.NextChild)
		{
			if (child.IsText()) 
			{
				last_child = new XmlText(child.AsText());
			} 
			else 
			{
				last_child = new XmlElement(child.AsElement());
			}

			if (prev_child == null)
			{
				pFirstChild_ = (last_child);
			} 
			else
			{
				prev_child.NextChild = (last_child);
			}
			prev_child = last_child;
		}
		pLastChild_ = (last_child);

	}

		/// <summary>
		/// When useDefaultNs is set, the element starts with one xmlns attribute holding its own
		/// namespace, which is both head and tail of the attribute list.
		/// </summary>
		public XmlElement(QName name, bool useDefaultNs)
		{
			name_ = name;
			pFirstAttr_ = useDefaultNs ? new XmlAttr(QN_XMLNS, name.Namespace) : null;
			pLastAttr_ = pFirstAttr_;
			pFirstChild_ = null;
			pLastChild_ = null;
		}

		/// <summary>
		/// Leaves name_ null until SetName is called.
		/// </summary>
		public XmlElement()
		{
			pFirstAttr_ = null;
			pLastAttr_ = null;
			pFirstChild_ = null;
			pLastChild_ = null;
		}

		public void Destructor()
		{
			XmlAttr curr = pFirstAttr_;
			while (curr != null)
			{
				XmlAttr remove = curr;
				curr = curr.NextAttr;
				remove.Destructor();
			}

			for (XmlChild curr_child = pFirstChild_; curr_child != null;
				 curr_child = curr_child.NextChild)
			{
				XmlChild remove = curr_child;
			}
		}

		public QName Name()
		{
			return name_;
		}
		public void SetName(QName name)
		{
			name_ = name;
		}

	// Convenience Methods
		public string BodyText()
		{
			// Gives text only when the single child is a text node; with mixed content, for
			// example text then an element, the result is empty.
			if (pFirstChild_ != null && pFirstChild_.IsText()
								   && pLastChild_ == pFirstChild_)
				return pFirstChild_.AsText().Text;
			return XmlConstants.STR_EMPTY;
		}

		// for setting text elements
		public void SetBodyText(string text)
		{
			// An empty string removes all children; a single text child is rewritten in place; any
			// other content is replaced by one new text node.
			if (text.Equals(XmlConstants.STR_EMPTY))
			{
				ClearChildren();
			}
			else if (pFirstChild_ == null)
			{
				AddText(text);
			}
			else if (pFirstChild_.IsText() && pLastChild_ == pFirstChild_)
			{
				pFirstChild_.AsText().Text = text;
			}
			else
			{
				ClearChildren();
				AddText(text);
			}
		}

		/// <summary>
		/// Returns QN_EMPTY rather than null when there is no child element.
		/// </summary>
		public QName FirstElementName()
		{
			XmlElement fe = FirstElement();
			if (fe == null)
				return QN_EMPTY;

			return fe.Name();
		}

		public XmlAttr FirstAttr()
		{
			return pFirstAttr_;
		}
		/// <summary>
		/// Returns the first match; a missing attribute and an empty value both give an empty
		/// string, so use HasAttr to tell them apart.
		/// </summary>
		public string Attr(QName name)
		{
			for (XmlAttr att = pFirstAttr_; att != null; att = att.NextAttr)
			{
				if (att.Name.Equals(name))
					return att.Value;
			}
			return XmlConstants.STR_EMPTY;
		}
		public bool HasAttr(QName name)
		{
			for (XmlAttr att = pFirstAttr_; att != null; att = att.NextAttr)
			{
				if (att.Name.Equals(name))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Changes the first attribute with this name in place, or appends a new one at the tail if
		/// none exists.
		/// </summary>
		public void SetAttr(QName name, string value)
		{
			XmlAttr att = pFirstAttr_;
			for (att = pFirstAttr_; att != null; att = att.NextAttr)
			{
				if (att.Name.Equals(name))
					break;
			}

			if (att == null)
			{
				att = new XmlAttr(name, value);
				if (pLastAttr_ != null)
				{
					pLastAttr_.NextAttr = (att);
				}
				else
				{
					pFirstAttr_ = att;
				}
				pLastAttr_ = (att);
			}
			else
			{
				att.Value = value;
			}
		}

		/// <summary>
		/// Unlinks only the first match; when it was the tail, the tail moves back to prev, which
		/// becomes null if the list is now empty.
		/// </summary>
		public void ClearAttr(QName name)
		{
			XmlAttr att;
			XmlAttr prev = null;
			for (att = pFirstAttr_; att != null; att = att.NextAttr)
			{
				if (att.Name.Equals(name))
					break;
				prev = att;
			}

			if (att == null)
				return;

			if (prev == null)
			{
				pFirstAttr_ = att.NextAttr;
			}
			else
			{
				prev.NextAttr = (att.NextAttr);
			}
			if (pLastAttr_ == att) 
			{
				pLastAttr_ = prev;
			}
		}

		public XmlChild FirstChild()
		{
			return pFirstChild_;
		}

		public XmlElement FirstElement()
		{
			for (XmlChild curr_child = pFirstChild_; curr_child != null;
				 curr_child = curr_child.NextChild)
			{
				if (!curr_child.IsText())
				{
					return curr_child.AsElement();
				}
			}
			return null;
		}

		/// <summary>
		/// Walks this element's own later siblings, not its children, so it is called on a child
		/// obtained from FirstElement to step through a parent's elements.
		/// </summary>
		public XmlElement NextElement()
		{
			for (XmlChild curr_child = NextChild; curr_child != null;
				  curr_child = curr_child.NextChild)
			{
				if (!curr_child.IsText())
				{
					return curr_child.AsElement();
				}
			}
			return null;
		}	
		
		public XmlElement FirstWithNamespace(string ns)
		{
			for (XmlChild curr_child = pFirstChild_; curr_child != null;
				 curr_child = curr_child.NextChild)
			{
				if (!curr_child.IsText() 
				    && curr_child.AsElement().Name().Namespace.Equals(ns) )
				{
					return curr_child.AsElement();
				}
			}
			return null;
		}

		public XmlElement NextWithNamespace(string ns)
		{
			for (XmlChild curr_child = NextChild; curr_child != null;
				  curr_child = curr_child.NextChild)
			{
				if (!curr_child.IsText() 
			    	&& curr_child.AsElement().Name().Namespace.Equals(ns) )
				{
					return curr_child.AsElement();
				}
			}
			return null;
		}		
		
		public XmlElement FirstNamed(QName name)
		{
			for (XmlChild curr_child = pFirstChild_; curr_child != null;
				 curr_child = curr_child.NextChild)
			{
				if (!curr_child.IsText() 
				    && curr_child.AsElement().Name().Equals(name) )
				{
					return curr_child.AsElement();
				}
			}
			return null;
		}
		
		public XmlElement NextNamed(QName name)
		{
			for (XmlChild curr_child = NextChild; curr_child != null;
				  curr_child = curr_child.NextChild)
			{
				if (!curr_child.IsText() 
			    	&& curr_child.AsElement().Name().Equals(name) )
				{
					return curr_child.AsElement();
				}
			}
			return null;
		}

		public XmlElement FindOrAddNamedChild(QName name)
		{
			XmlElement ret = FirstNamed(name);
			if (ret == null) 
			{
				ret = new XmlElement(name);
				AddElement(ret);
			}
			return ret;
		}

		/// <summary>
		/// Uses only the first child element with this name, even when its body text is empty.
		/// </summary>
		public string TextNamed(QName name)
		{
			for (XmlChild curr_child = pFirstChild_; curr_child != null;
				 curr_child = curr_child.NextChild)
			{
				if (!curr_child.IsText())
				{
					if (curr_child.AsElement().Name().Equals(name))
						return curr_child.AsElement().BodyText();
				}
			}
			return XmlConstants.STR_EMPTY;
		}

		/// <summary>
		/// A null predecessor inserts at the head; the tail moves only when the new node ends up
		/// last.
		/// </summary>
		public void InsertChildAfter(XmlChild pPredecessor, XmlChild pNext)
		{
			if (pPredecessor == null)
			{
				pNext.NextChild = (pFirstChild_);
				pFirstChild_ = pNext;
			}
			else
			{
				pNext.NextChild = (pPredecessor.NextChild);
				pPredecessor.NextChild = (pNext);
			}
			if (pNext.NextChild == null)
				pLastChild_ = pNext;
		}

		/// <summary>
		/// A null predecessor removes the head; otherwise the node after pPredecessor is removed,
		/// so such a node must exist.
		/// </summary>
		public void RemoveChildAfter(XmlChild pPredecessor)
		{
			XmlChild pToRemove;
			if (pPredecessor == null)
			{
				pToRemove = pFirstChild_;
				pFirstChild_ = pToRemove.NextChild;
			}
			else
			{
				pToRemove = pPredecessor.NextChild;
				pPredecessor.NextChild = (pToRemove.NextChild);
			}
			// Removing the last node makes the predecessor the new tail, or null when the head was
			// the only child.
			if (pLastChild_ == pToRemove)
			{
				pLastChild_ = pPredecessor;
			}
		}

		/// <summary>
		/// Appends without checking for an existing attribute of the same name, so duplicates can
		/// exist and Attr returns the earliest.
		/// </summary>
		public void AddAttr(QName name, string value)
		{
			XmlAttr attr;
			if (pLastAttr_ == null)
			{
				pFirstAttr_ = attr = new XmlAttr(name, value);
				pLastAttr_ = attr;
			}
			else
			{
				attr = new XmlAttr(name, value);
				pLastAttr_.NextAttr = (attr);
				pLastAttr_ = attr;
			}
		}
		/// <summary>
		/// Walks depth steps down through each element's last child before appending; with depth 2
		/// the attribute goes on the last child of the last child, and every node on that path must
		/// be an element.
		/// </summary>
		public void AddAttr(QName name, string value, int depth)
		{
			XmlElement el = this;
			while (depth-- != 0)
			{
				el = el.pLastChild_.AsElement();
			}
			el.AddAttr(name, value);
		}

		/// <summary>
		/// A zero length adds nothing, so no empty text node is created.
		/// </summary>
		public void AddParsedText(char[] cstr, int len)
		{
			if (len == 0)
				return;

			if (pLastChild_ != null && pLastChild_.IsText())
			{
				// if we call it twice in a row, concatenate onto the same string
				pLastChild_.AsText().AddParsedText(cstr, len);
				return;
			}

			XmlChild child;
			if (pLastChild_ == null)
			{
				pFirstChild_ = pLastChild_ = child = new XmlText(cstr, len);
			}
			else
			{
				child = new XmlText(cstr, len);
				pLastChild_.NextChild = (child);
				pLastChild_ = (child);
			}
		}

		public void AddText(string text)
		{
			if (text.Equals(XmlConstants.STR_EMPTY))
				return;

			if (pLastChild_ != null && pLastChild_.IsText())
			{
				// if we call it twice in a row, concatenate onto the same string
				pLastChild_.AsText().AddText(text);
				return;
			}
			XmlChild child;
			if (pLastChild_ == null)
			{
				pFirstChild_ = pLastChild_ = child = new XmlText(text);
			}
			else
			{
				child = new XmlText(text);
				pLastChild_.NextChild = (child);
				pLastChild_ = (child);
			}
		}

		public void AddText(string text, int depth)
		{
			XmlElement el = this;
			while (depth-- != 0)
			{
				el = el.pLastChild_.AsElement();
			}
			el.AddText(text);
		}

		/// <summary>
		/// A null child is ignored.
		/// </summary>
		public void AddElement(XmlElement pelChild)
		{
			if (pelChild == null)
				return;

			XmlChild child;
			if (pLastChild_ == null)
			{
				pFirstChild_ = pLastChild_ = child = pelChild;
			}
			else
			{
				child = pelChild;
				pLastChild_.NextChild = (child);
				pLastChild_ = (child);
			}
			// Ends the list at the new tail, so any sibling link the element carried from an
			// earlier list is not joined onto this one.
			pelChild.NextChild = null;
		}

		public void AddElement(XmlElement pelChild, int depth)
		{
			XmlElement el = this;
			while (depth-- != 0)
			{
				el = el.pLastChild_.AsElement();
			}
			el.AddElement(pelChild);
		}

		/// <summary>
		/// prev advances only past children that are kept, because a removed child is already
		/// unlinked and the next child then follows prev directly.
		/// </summary>
		public void ClearNamedChildren(QName name)
		{
			XmlChild prev = null, next;
			for (XmlChild p = (FirstChild()); p != null; p = next) 
			{
				next = p.NextChild;
				if(!p.IsText() && p.AsElement().Name().Equals(name))
				{
					RemoveChildAfter(prev);
				}																								
				else
				{
					prev = p;
				}
			}
		}

		public void ClearChildren()
		{
			for (XmlChild p = pFirstChild_; p != null; p = p.NextChild) 
			{
			}
			pFirstChild_ =  pLastChild_ = null;
		}

		/// <summary>
		/// Serializes through XmlPrinter, passing no namespace list.
		/// </summary>
		public string Str()
		{
			StringBuilder buf = new StringBuilder();
			Print(buf, null, 0);
			return buf.ToString();
		}

		public XmlElement ForStr(string str)
		{
			Source.XMLLite.XmlBuilder builder = new Source.XMLLite.XmlBuilder();
			XmlParser parser = new XmlParser(builder);
			XmlElement ret = builder.CreateElement();
			ret.Destructor();
			return ret;
		}

		public void Print(StringBuilder pout, string[] xmlns, int xmlnsCount)
		{
			XmlPrinter.PrintXml(pout, this, xmlns, xmlnsCount);
		}

		/// <summary>
		/// These overrides report this node as an element; AsText gives null, so callers check
		/// IsText before choosing a cast.
		/// </summary>
		protected override bool IsTextImpl()
		{
 			return false;
		}
		protected override XmlElement AsElementImpl()
		{
 			return this;
		}
		protected override XmlText AsTextImpl()
		{
 			return null; 
		}

		internal XmlChild LastChild()
		{
			return pLastChild_;
		}
	};
}
