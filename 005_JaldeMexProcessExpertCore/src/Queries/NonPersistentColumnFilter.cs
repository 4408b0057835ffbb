using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// A non persistent column filter for the column name and filter values passed.
    /// These are applied locally in client.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class NonPersistentColumnFilter
    {
        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        [DataMember]
        public string ColumnName { get; set; }

        /// <summary>
        /// Gets or sets the filter values.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<CacheFilterValue> Filters { get; set; }
    }
}
