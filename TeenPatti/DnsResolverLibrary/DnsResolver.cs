/*
 * Pairs a process-wide static event, whose handlers receive lists of byte arrays, with a static
 * method taking a host name and a port that defaults to 80.
 */
using System;
using System.Collections.Generic;

namespace DnsResolverLibrary
{
    public class DnsResolver
    {
        public static event Action<List<byte[]>> OnNameResolved;

        public static void ResolveHostName(string hostName, int port=80)
        {

        }
    }
}
