// Stand-in of the game's server: a plain XMPP server on 127.0.0.1 (XmppServer). It prints every stanza it
// receives and sends each line typed on its console (or piped in) to the connected clients as a push.
//   dotnet run --project stubs/GameServer -- --port 5222 --replies DIR
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5222;
            string replies = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--replies")
                    replies = args[i + 1];
            }

            XmppServer server = new XmppServer(port, replies);
            server.StanzaReceived += Console.WriteLine;
            server.Start();
            Console.WriteLine("GameServer: listening on 127.0.0.1:" + server.Port + (replies != null ? ", replies from " + replies : string.Empty));

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                    server.Push(line);
            }
            Thread.Sleep(Timeout.Infinite);     // no more input: go on serving
            return 0;
        }
    }
}
