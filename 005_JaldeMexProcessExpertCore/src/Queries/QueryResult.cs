using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// Represents a cache query result.
    /// </summary>
    public class QueryResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryResult"/> class.
        /// </summary>
        /// <param name="values">List of values returned by the db</param>
        /// <param name="count">The total count of the result returned.</param>
        public QueryResult(List<long> values, int count)
        {
            // The list is stored by reference, not copied. Values holds the keys of the requested
            // page only, while TotalCount counts every row.
            this.Values = values;
            this.TotalCount = count;
        }

        /// <summary>
        /// Gets resulting values 
        /// </summary>
        public List<long> Values { get; private set; }

        /// <summary>
        /// Gets total count of the result.
        /// </summary>
        public int TotalCount { get; private set; }
    }
}
