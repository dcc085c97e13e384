/*
 * Resolves element or attribute qualified names and holds a settable parse error.
 */
using libjingleCSharp.Source.XMLLite;

namespace libjingleCSharp.Interfaces.XMLLite
{
    public interface XmlParseContext
    {
        QName ResolveQName(string qname, bool isAttr);

        XML_Error RaiseError { get; set; }
    }
}
