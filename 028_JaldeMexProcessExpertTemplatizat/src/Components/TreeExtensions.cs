using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Utilities.Algorithms
{
    /// <summary>
    /// Walks of trees given by their items' children.
    /// </summary>
    public static class TreeExtensions
    {
        /// <summary>
        /// The items and all their descendants, each item before its children.
        /// </summary>
        public static IEnumerable<T> GetAllRecursive<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> children)
        {
            return items.SelectMany(item => new[] { item }.Concat((children(item) ?? Enumerable.Empty<T>()).GetAllRecursive(children)));
        }
    }
}
