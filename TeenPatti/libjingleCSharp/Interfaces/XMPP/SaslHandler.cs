/*
 * Picks a SASL mechanism name from those offered, given encryption, and creates that mechanism.
 */
using System.Collections.Generic;

using libjingleCSharp.Source.XMPP;

namespace libjingleCSharp.Interfaces.XMPP
{
    public interface SaslHandler
    {
        string ChooseBestSaslMecjanism(List<string> mechanisms, bool encrypted);
        SaslMechanism CreateSaslMechanism(string mechanism);
    }
}
