using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    public partial class QueryPage<T>
    {
        /// <summary>
        /// A page with no items, for a query that has nothing to look for.
        /// </summary>
        protected QueryPageResult<T> PopulateEmptyPage()
        {
            return new QueryPageResult<T> { IsSuccess = true, Result = new List<T>(), TotalCount = 0 };
        }
    }
}
