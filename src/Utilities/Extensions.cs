using System;
using System.Collections.Generic;
using System.Linq;

namespace dorroTix.Utilities
{
    public static class Extensions
    {
        /// <summary>
        /// Returns distinct elements from a sequence by using the default equality comparer to compare 
        /// values using an indicated key property.
        /// </summary>
        /// <typeparam name="TSource">Type of source enumeration.</typeparam>
        /// <typeparam name="TKey">Type of key property to compare.</typeparam>
        /// <param name="source">Source enumerations to compare.</param>
        /// <param name="keySelector">Key proptery to compare two objects.</param>
        /// <returns>This function returns an System.Collections.Generic.IEnumerable&lt;T&gt; 
        /// that contains distinct elements from the source sequence.</returns>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(
            this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // Each enumeration starts a set of its own.
            var seenKeys = new HashSet<TKey>();

            // Keeps the first element for each key, in source order.
            foreach (var element in source.Where(element => seenKeys.Add(keySelector(element))))
                yield return element;
        }
    }
}
