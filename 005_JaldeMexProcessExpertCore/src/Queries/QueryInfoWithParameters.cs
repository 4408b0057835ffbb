/*
 * Abstract base for queries that carry a serialised QueryParameters set of column filters, sort
 * order and bound values alongside the base query data.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public abstract class QueryInfoWithParameters : QueryInfo
    {
        /// <summary>
        /// Gets or sets the pagination parameters
        /// </summary>
        [DataMember]
        public QueryParameters QueryParameters { get; set; }
    }
}
