using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Common.Extensions
{
    /// <summary>
    /// IEnumerableExtensions
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Returns the Median value for a given sequence
        /// </summary>
        /// <param name="sequence">The sequence to get the median value from</param>
        /// <returns>The median value for sequence</returns>
        public static double Median(this IEnumerable<double> sequence)
        {
            // An empty sequence gives 0 and not an exception. The sequence is enumerated several
            // times, so a lazy source is evaluated more than once.
            if (!sequence.Any())
            {
                return 0;
            }

            // count is the last index. For 4 items count = 3: skip 1 and take 2, so the middle two
            // are averaged. For 5 items count = 4: skip 2 and take 1.
            int count = sequence.Count() - 1;

            return (from s in sequence
                    orderby s
                     select s)
                   .Skip(count / 2)
                   .Take(1 + count % 2)
                   .Average();
        }

        /// <summary>
        /// Gets an infinite IEnumerator over the provided IEnumerable
        /// </summary>
        /// <typeparam name="T">IEnumerable/IEnumerator item type</typeparam>
        /// <param name="enumerable">IEnumerable we are wrapping</param>
        /// <returns>An infinite IEnumerator over the provided IEnumerable</returns>
        public static IEnumerator<T> Infinite<T>(this IEnumerable<T> enumerable)
        {
            // The enumerator never ends, so callers must stop on their own. An empty source makes
            // MoveNext spin forever.
            while (true)
            {
                foreach (T t in enumerable)
                {
                    yield return t;
                }
            }
        }

        /// <summary>
        /// Checks if the given array/enumerable is sorted in ascending or descending order
        /// See http://stackoverflow.com/a/1935561
        /// </summary>
        /// <typeparam name="T">The type of IEnumerable.</typeparam>
        /// <param name="sequence">The sequence to check.</param>
        /// <param name="descending">If set to true, we check for descending order instead of ascending order.</param>
        /// <returns>True if the sequence is sorted in the proper direction.</returns>
        public static bool IsSorted<T>(this IEnumerable<T> sequence, bool descending = false) where T : IComparable
        {
            if (!sequence.Any())
            {
                return true;
            }

            int direction = descending ? -1 : 1;

            T first = sequence.First();
            foreach (T t in sequence.Skip(1))
            {
                // Equal neighbours pass in either direction, so the check is non-strict.
                // Multiplying by -1 flips the comparison for descending order.
                if (direction * first.CompareTo(t) > 0)
                {
                    return false;
                }

                first = t;
            }

            return true;
        }
    }
}
