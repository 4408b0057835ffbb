using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// Filter values for the column filter.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class CacheFilterValue
    {
        /// <summary>
        /// Gets or sets the value to filter.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets a collection of object values to filter.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<object> Values { get; set; }

        /// <summary>
        /// Gets or sets the filter operator.
        /// </summary>
        [DataMember]
        public FilterOperator Operator { get; set; }

        /// <summary>
        /// Gets or sets the logical condition between one filter and the next filter.
        /// </summary>
        [DataMember]
        public LogicalOperator LogicalCondition { get; set; }

        /// <summary>
        /// Gets or sets the operator of a <see cref="CacheFilterDescriptor"/>'s value.
        /// </summary>
        public CacheFilterOperator FilterOperator { get; set; }
    }
}
