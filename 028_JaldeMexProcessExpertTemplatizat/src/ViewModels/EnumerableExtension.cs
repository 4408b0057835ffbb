/*
 * Flattens a non-generic collection into its items of type T, descending recursively into any
 * IGraphCollectable item.
 */
using System.Collections;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// Runs lazily. An item that is both T and collectable is yielded before its nested
        /// results, and null items are skipped.
        /// </summary>
        public static IEnumerable<T> Collect<T>(this IEnumerable collection)
        {
            foreach (var item in collection)
            {
                if (item is T)
                {
                    yield return (T)item;
                }

                var element = item as IGraphCollectable;

                if (element != null)
                {
                    foreach (var t in element.Collect<T>())
                    {
                        yield return t;
                    }
                }
            }
        }
    }
}
