/*
 * Splits an XMPP byte stream into stream-start, stanza and stream-end callbacks by counting
 * element depth. The stream's root element is built directly and handed to StartStream. Deeper
 * elements go through an XmlBuilder, and each time the depth returns to 1 the finished child is
 * passed to Stanza. For example, in stream > message > body "hi", the message element is emitted
 * when it closes, and EndStream fires when the stream element closes.
 */
using System;
using System.Collections.Generic;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMPP;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.XMPP
{
  class XmppStanzaParser {
  public XmppStanzaParser(XmppStanzaParseHandler psph) {
    psph_ = psph;
    innerHandler_ = new ParseHandler(this);
    parser_ = new XmlParser(innerHandler_);
    depth_=0;
    builder_ = new XmlBuilder();
  }

  public bool Parse(byte[] data, int len, bool isFinal) {
    return parser_.Parse(data, len, isFinal);
  }

  /// <summary>
  /// Parser, depth and builder are reset together, so the next bytes are read as a new stream with
  /// a new root element.
  /// </summary>
  public void Reset() {
    parser_.Reset();
    depth_ = 0;
    builder_.Reset();
  }

  private XmppStanzaParseHandler psph_;
  private void IncomingStartElement(XmlParseContext pctx, String name, Dictionary<String, String> atts) {
    // Depth 0 means this is the stream's root element, which is reported at once without waiting
    // for its end tag; everything below goes to the builder.
    if (depth_++ == 0) {
      XmlElement element = XmlBuilder.BuildElement(pctx, name, atts);
      if (element == null) {
        // A root element the builder cannot make is raised on the parse context as a syntax error,
        // and StartStream is not called.
        pctx.RaiseError = XML_Error.XML_ERROR_SYNTAX;
        return;
      }
      psph_.StartStream(element);
    } else {
      builder_.StartElement(pctx, name, atts);
    }
  }

  private void IncomingEndElement(XmlParseContext pctx, String name) {
    // Closing the root ends the stream. Otherwise the builder gets the end tag, and a return to
    // depth 1 means a whole top-level stanza is complete.
    if (0==--depth_) {
      psph_.EndStream();
    } else {
      builder_.EndElement(pctx, name);
      if (depth_ == 1) {
        XmlElement e = builder_.CreateElement();
        psph_.Stanza(e);
      }
    }
  }

  private void IncomingCharacterData(XmlParseContext pctx, String text, int len) {
    // Text directly inside the stream root, at depth 1, is dropped; only text inside stanzas is
    // kept.
    if (depth_ > 1) {
      builder_.CharacterData(pctx, text, len);
    }
  }

  private void IncomingError(XmlParseContext pctx, XML_Error errCode) {
    psph_.XmlError();
  }

  private ParseHandler innerHandler_;
  private XmlParser parser_;
  private int depth_;
  XmlBuilder builder_;

  /// <summary>
  /// Forwards the XML parser's callbacks to the private handlers of the parser that owns it.
  /// </summary>
  class ParseHandler : XmlParseHandler {
    private XmppStanzaParser outer_;
    public ParseHandler(XmppStanzaParser outer) { outer_ = outer; }
    public virtual void StartElement(XmlParseContext pctx, String name, Dictionary<String, String> atts) {
        outer_.IncomingStartElement(pctx, name, atts);
    }
    public virtual void EndElement(XmlParseContext pctx, String name) {
        outer_.IncomingEndElement(pctx, name);
    }
    public virtual void CharacterData(XmlParseContext pctx, String text, int len) {
        outer_.IncomingCharacterData(pctx, text, len);
    }
    public virtual void Error(XmlParseContext pctx, XML_Error errCode) {
        outer_.IncomingError(pctx, errCode);
    }
  }

  }
}
