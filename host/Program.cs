using System;

namespace PokerKO.Host
{
    // The start of the program: does the Unity player's part (see shared/DESIGN.md, "The host").
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("PokerKO: the engine stand-in is not there yet, so the game can't start.");
            return 0;
        }
    }
}
