/*
 * Keeps the character data of one text node as a single string, which the constructors and the Add
 * methods can set or extend. The overrides answer XmlChild's type queries: this is text, not an
 * element, and its text view is itself.
 */
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.XMLLite
{
///////////////////////////////////////////////////////////////////////////////
// XmlText
// A text child of an element.
///////////////////////////////////////////////////////////////////////////////
	public class XmlText : XmlChild
	{
		private string text_;

		public XmlText(string text)
		{
			text_ = text;
		}

		public XmlText(char[] cstr, int len)
		{
			// Only the first len characters of the array are taken, so the caller's buffer may be
			// larger than the text.
			text_ = new string(cstr, 0, len);
		}

		public XmlText(XmlText t)
		{
			text_ = t.text_;
		}

		public string Text
		{
			get { return text_; }
			set { text_ = value; }
		}

		public void AddText(string text)
		{
			text_ += text;
		}

		public void AddParsedText(char[] buf, int len)
		{
			// Appends only the first len characters of buf, so one node can collect text that
			// arrives in several chunks.
			text_ += new string(buf, 0, len);
		}

		protected override bool IsTextImpl()
		{
			return true;
		}

		protected override XmlElement AsElementImpl()
		{
			return null;
		}

		protected override XmlText AsTextImpl()
		{
			return this;
		}
	};
}
