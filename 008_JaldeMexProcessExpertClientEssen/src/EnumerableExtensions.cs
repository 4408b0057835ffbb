/*
 * Counts the items of a sequence known only as non-generic IEnumerable. When the source is an
 * ICollection it takes the stored Count; otherwise it walks the sequence once.
 */
using System.Collections;

namespace JaldeMex.ProcessExpert.Collections.Extensions
{
    /// <summary>
    /// Counting for collections known only as IEnumerable (bound item sources).
    /// </summary>
    public static class EnumerableExtensions
    {
        public static int Count(this IEnumerable items)
        {
            var collection = items as ICollection;
            if (collection != null)
            {
                return collection.Count;
            }

            int count = 0;
            // A null source fails the ICollection cast above and reaches this point, so it counts
            // as zero rather than throwing.
            if (items != null)
            {
                var enumerator = items.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    count++;
                }
            }

            return count;
        }
    }
}
