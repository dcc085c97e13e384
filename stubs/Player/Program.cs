// Does Unity's part: builds scene 0's start objects and runs the frame loop (see README). Not working yet.
using System;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.Error.WriteLine("Player: not working yet");
            return 1;
        }
    }
}
