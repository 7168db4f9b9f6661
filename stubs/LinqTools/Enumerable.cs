// Stand-in for the LinqTools library (a LINQ port for old Unity runtimes): the extension methods the game calls, handed on to System.Linq.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Linq = System.Linq.Enumerable;

namespace LinqTools
{
    public static class Enumerable
    {
        public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.All(source, predicate);
        }

        public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.Any(source, predicate);
        }

        public static IEnumerable<T> Cast<T>(this IEnumerable source)
        {
            return Linq.Cast<T>(source);
        }

        public static IEnumerable<T> Concat<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            return Linq.Concat(first, second);
        }

        public static int Count<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.Count(source, predicate);
        }

        public static IEnumerable<T> Except<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            return Linq.Except(first, second);
        }

        public static T First<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.First(source, predicate);
        }

        public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.FirstOrDefault(source, predicate);
        }

        public static int Min<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            return Linq.Min(source, selector);
        }

        public static IOrderedEnumerable<T> OrderByDescending<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return Linq.OrderByDescending(source, keySelector);
        }

        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            return Linq.Select(source, selector);
        }

        public static int Sum<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            return Linq.Sum(source, selector);
        }

        public static T[] ToArray<T>(this IEnumerable<T> source)
        {
            return Linq.ToArray(source);
        }

        public static List<T> ToList<T>(this IEnumerable<T> source)
        {
            return Linq.ToList(source);
        }

        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Linq.Where(source, predicate);
        }
    }
}
