using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface to have standard filters and get distinct values for filtering.
    /// </summary>
    public interface IStandardFilteringHandler
    {
         /// <summary>
         /// Gets the distinct filter values.
         /// </summary>
         /// <returns>List of tuple that contains the distinct value with result</returns>
         IList<Tuple<string,bool>> GetDistinctFilterValues();

        /// <summary>
        /// Filters the specified filters.
        /// </summary>
        /// <param name="filters">The filters.</param>
        void Filter(List<Tuple<string,bool>> filters);
    }
}
