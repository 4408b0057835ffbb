using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Sql;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public partial class QueryPage<T> : QueryInfo where T : class, IEntity
    {
        /// <summary>
        /// Gets or sets the item in list to start
        /// </summary>
        [DataMember]
        public int StartIndex { get; set; }

        /// <summary>
        /// Gets or sets the number of item to be retrieved
        /// </summary>
        [DataMember]
        public int ItemCount { get; set; }

        /// <summary>
        /// Gets or sets the query parameters like sort, order and filter columns
        /// </summary>
        [DataMember]
        public QueryParameters QueryParameters { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether data about index of created record has to sent.
        /// </summary>
        [DataMember]
        public bool GetIndexOfItem { get; set; }

        /// <summary>
        /// Gets or sets the key of item to be obtained
        /// </summary>
        [DataMember]
        public long ItemKey { get; set; }

        /// <summary>
        /// Gets or sets the cache query that needs to be fired
        /// </summary>
        protected string CacheQuery { get; set; }

        /// <summary>
        /// Gets or sets the cache count query that needs to be fired
        /// </summary>
        protected string CacheCountQuery { get; set; }

        /// <summary>
        /// Gets a collection of primary keys of all the rows returned in the resultset.
        /// </summary>
        /// <param name="query">The SQL query</param>
        /// <param name="parameters">The query parameters</param>
        /// <returns>Query result.</returns>
        public QueryResult GetQueryPage(string query, object[] parameters)
        {
            // ItemCount is used only as the list capacity, so a negative ItemCount throws here.
            List<long> rowKeys = new List<long>(this.ItemCount);
            int totalCount;

            // Every row is read to count the total. Only the rows in the range [StartIndex,
            // StartIndex + ItemCount) keep their first-column key. For example, StartIndex 20 and
            // ItemCount 10 over 95 rows keep rows 20 to 29 and give a total of 95.
            using (Statement statement = ((Context)SvcExecutionContext.Current.DataProvider).CreateStatement())
            {
                statement.Prepare(query);
                using (Result result = statement.Execute(parameters))
                {
                    totalCount = 0;
                    while (result.Next())
                    {
                        // StartIndex + ItemCount can overflow int for very large values, and the
                        // page would then be empty.
                        if (totalCount >= this.StartIndex && totalCount < this.StartIndex + this.ItemCount)
                        {
                            long id = result.Get<long>(0);
                            rowKeys.Add(id);
                        }

                        totalCount++;
                    }
                }
            }

            return new QueryResult(rowKeys, totalCount);
        }

        /// <summary>
        /// Gets a count query of primary keys of all the rows returned in the resultset.
        /// </summary>
        /// <param name="query">The count query</param>
        /// <param name="parameters">The query parameters</param>
        /// <returns>The total count.</returns>
        public int GetCount(string query, object[] parameters)
        {
            Context context = (Context)SvcExecutionContext.Current.DataProvider;
            int totalCount = 0;
            using (Statement statement = context.CreateStatement())
            {
                statement.Prepare(query);
                using (Result result = statement.Execute(parameters))
                {
                    // Expects one row whose first column is a long. The value is narrowed to int,
                    // and a count above int.MaxValue would be cut off.
                    result.Next();
                    totalCount = (int)result.Get<long>(0);
                }
            }

            return totalCount;
        }

        /// <summary>
        /// Method which gets the result query for getting the index of item and executes it
        /// </summary>
        /// <param name="query">The query used</param>
        /// <param name="parameters">The query parameters</param>
        /// <returns>Query result for index</returns>
        private GetQueryIndexResult GetIndexOfItemResult(string query, object[] parameters)
        {
            using (Statement statement = ((Context)SvcExecutionContext.Current.DataProvider).CreateStatement())
            {
                statement.Prepare(query);
                using (Result result = statement.Execute(parameters))
                {
                    GetQueryIndexResult executeQuery;
                    // Falls through to ItemIndex -1 when ItemKey is not in the result set.
                    if (this.GetIndexQueryResult(result, out executeQuery))
                    {
                        return executeQuery;
                    }
                }
            }

            return new GetQueryIndexResult() { ItemIndex = -1 };
        }

        /// <summary>
        /// Method which gets the index of the item from result whose key is queried
        /// </summary>
        /// <param name="result">The result instance of the sql query</param>
        /// <param name="executeQuery">the method would set this value to the result of the query after executing it</param>
        /// <returns>True if the item with the key to be queried is retrieved, otherwise returns false</returns>
        private bool GetIndexQueryResult(Result result, out GetQueryIndexResult executeQuery)
        {
            // Scans every row even after a match, so TotalCount covers the whole set. If keys
            // repeat, the last match wins.
            executeQuery = null;
            int totalCount = 0;
            bool itemKeyFound = false;
            int itemIndex = 0;
            while (result.Next())
            {
                long id = result.Get<long>(0);
                ++totalCount;
                if (id == this.ItemKey)
                {
                    // The index is zero-based and follows the row order of the query, so the
                    // query's ORDER BY decides the position.
                    executeQuery = new GetQueryIndexResult() { ItemIndex = itemIndex };
                    itemKeyFound = true;
                }

                ++itemIndex;
            }

            if (executeQuery != null)
            {
                executeQuery.TotalCount = totalCount;
            }

            return itemKeyFound;
        }
    }
}
