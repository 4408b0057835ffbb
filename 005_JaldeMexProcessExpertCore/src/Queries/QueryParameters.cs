using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// Input for CacheQueryBuilder. Any of the collections may be null, and that part of the
    /// expression is then skipped.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class QueryParameters
    {
        /// <summary>
        /// Gets or sets the query parameters that will be bound to the sql query at execution.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<object> Parameters { get; set; }

        /// <summary>
        /// Gets or sets the cache column filter.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<CacheColumnFilter> ColumnFilters { get; set; }

        /// <summary>
        /// Gets or sets the non persistent column filter.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<NonPersistentColumnFilter> NonPersistColumnFilters { get; set; }

        /// <summary>
        /// Gets or sets the sort descriptors to sort data in grid.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public Dictionary<string, ListSortDirection> SortDescriptors { get; set; }

        /// <summary>
        /// Gets the filters the query itself sets on its columns.
        /// </summary>
        public IList<CacheFilterDescriptor> Filters
        {
            get { return this.filters ?? (this.filters = new List<CacheFilterDescriptor>()); }
        }

        private IList<CacheFilterDescriptor> filters;
    }
}
