using System;

namespace PokerKO
{
    public static class ArrayUtils
    {
        // Index of item in array, or -1.
        public static int IndexOf<T>(T[] array, T item)
        {
            // A null array gives -1, like a missing item. Items are compared with T's default
            // equality.
            return array == null ? -1 : Array.IndexOf(array, item);
        }
    }
}
