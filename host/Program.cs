using System;
using UnityEngine;

namespace PokerKO.Host
{
    // The start of the program: does the Unity player's part (see shared/DESIGN.md, "The host").
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameStart.Start();
            Player.Run(Console.In, Console.Out);
            return 0;
        }
    }
}
