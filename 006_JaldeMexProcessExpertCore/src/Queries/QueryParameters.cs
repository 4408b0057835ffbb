/*
 * Bundles what a query needs besides its own fields: a list of untyped Parameters, two kinds of
 * column filter list, and SortDescriptors mapping property names to a ListSortDirection. All four
 * members start null and are serialized as given.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// QueryParameters Class holds the Parameter and Filter Values to be passed to Query.
    /// </summary>
    [DataContract(Name = "QueryParameters", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class QueryParameters
    {
        #region FEATUREIDEA: 1258729 - Implement Cache Filtering

        #region Data Members
        /// <summary>
        /// Parameters data member
        /// </summary>
        private List<object> _parameters;

        /// <summary>
        /// Holds object items, so each element's runtime type must be known to the data contract
        /// serializer.
        /// </summary>
        [DataMember(Name = "Parameters")]
        public List<object> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        /// <summary>
        /// ColumnFilters
        /// </summary>
        private List<CacheColumnFilter> _columnfilters;

        [DataMember(Name = "ColumnFilters")]
        public List<CacheColumnFilter> ColumnFilters
        {
            get { return _columnfilters; }
            set { _columnfilters = value; }
        }

        /// <summary>
        /// NonPersistColumnFilters
        /// </summary>
        private List<NonPersistentColumnFilter> _nonpersistcolumnfilters;

        /// <summary>
        /// Kept apart from ColumnFilters as its own list, although both use CacheFilterValue
        /// entries.
        /// </summary>
        [DataMember(Name = "NonPersistColumnFilters")]
        public List<NonPersistentColumnFilter> NonPersistColumnFilters
        {
            get { return _nonpersistcolumnfilters; }
            set { _nonpersistcolumnfilters = value; }
        }

        /// <summary>
        /// SortProperty
        /// </summary>
        private Dictionary<string, ListSortDirection> _sortdescriptors;

        /// <summary>
        /// As a Dictionary, each property name can appear only once, so it carries only one
        /// direction, and Add with a name already present throws. The type does not guarantee
        /// enumeration order, so the precedence among several sort keys is not fixed by this
        /// container.
        /// </summary>
        [DataMember(Name = "SortDescriptors")]
        public Dictionary<string, ListSortDirection> SortDescriptors
        {
            get { return _sortdescriptors; }
            set { _sortdescriptors = value; }
        }
        #endregion
        #endregion
    }
}
