using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// One page of results of type T, with TotalCount giving the size of the full filtered set
    /// rather than of this page.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class QueryPageResult<T> : Result where T : class
    {
        /// <summary>
        /// Gets or sets the result of the queried object
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<T> Result { get; set; }

        /// <summary>
        /// Gets or sets total item count
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }
    }
}
