using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// A filter a query sets on one of its columns, with the values to filter by.
    /// </summary>
    public class CacheFilterDescriptor
    {
        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the data type of the column.
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// Gets or sets the filter values.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<CacheFilterValue> DataValues { get; set; }
    }
}
