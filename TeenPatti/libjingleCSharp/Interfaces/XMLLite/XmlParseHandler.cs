/*
 * Streaming parser callbacks for element start with name-keyed attributes, element end, text and
 * errors, each given the parse context.
 */
using System.Collections.Generic;

using libjingleCSharp.Source.XMLLite;

namespace libjingleCSharp.Interfaces.XMLLite
{
    public interface XmlParseHandler
    {
        void StartElement(XmlParseContext pctx, string name, Dictionary<string, string> atts);
        void EndElement(XmlParseContext pctx, string name);
        void CharacterData(XmlParseContext pctx, string text, int len);
        void Error(XmlParseContext pctx, XML_Error errorCode);
    }
}
