using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// Represents a cache query
    /// </summary>
    public class QueryExpression
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryExpression"/> class. 
        /// </summary>
        public QueryExpression()
        {
            // Starts empty so that builders can add to Parameters directly. Its order must match
            // the "?" placeholders in Expression.
            this.Parameters = new List<object>();
        }

        /// <summary>
        /// Gets or sets the query expression
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// Gets the query parameters
        /// </summary>
        public IList<object> Parameters { get; private set; }
    }
}
