/*
 * Has the same shape as CacheColumnFilter, a column name plus a list of CacheFilterValue entries,
 * but is a separate contract type. QueryParameters can therefore keep these in
 * NonPersistColumnFilters, apart from ColumnFilters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// NonPersistentColumnFilter Class holds the Cache Filter Details.
    /// </summary>
    [DataContract(Name = "NonPersistentColumnFilter", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class NonPersistentColumnFilter
    {
        #region FEATUREIDEA: 1258729 - Implement Cache Filtering
        /// <summary>
        /// ColumnName
        /// </summary>
        private string _columnname;

        [DataMember(Name = "ColumnName")]
        public string ColumnName
        {
            get { return _columnname; }
            set { _columnname = value; }
        }

        /// <summary>
        /// Filters
        /// </summary>
        private List<CacheFilterValue> _filters;

        /// <summary>
        /// Null until set, so readers must handle a missing list.
        /// </summary>
        [DataMember(Name = "Filters")]
        public List<CacheFilterValue> Filters
        {
            get { return _filters; }
            set { _filters = value; }
        }
        #endregion
    }
}
