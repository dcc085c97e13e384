// Stand-in of the game's server: a plain XMPP server on 127.0.0.1 (see README). Not working yet.
using System;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.Error.WriteLine("GameServer: not working yet");
            return 1;
        }
    }
}
