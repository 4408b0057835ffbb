/*
 * Filters a sequence of distinct values, identified by a unique name, into an untyped result
 * sequence.
 */
using System.Collections;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public interface IFilterDistinctValuesIncludeExclude
    {
        IEnumerable IncludeExcludeDistinctValues(string uniqueName, IEnumerable distinctValues);
    }
}
