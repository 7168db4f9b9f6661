using System;

namespace PokerKO
{
    public static class MathUtil
    {
        private static readonly Random _random = new Random();

        // A random integer from min to max, both included.
        public static int random(int min, int max)
        {
            // Next excludes its upper bound, hence the +1: random(1, 6) gives 1 to 6.
            return _random.Next(min, max + 1);
        }

        // A random number from min to max.
        public static float random(float min, float max)
        {
            // NextDouble lies in [0, 1), so the result can equal min but never max.
            return min + (float)_random.NextDouble() * (max - min);
        }
    }
}
