/*
 * Pairs one column name with a list of CacheFilterValue conditions for that column.
 * QueryParameters.ColumnFilters holds a list of these.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// CacheColumnFilter Class holds the Cache Filter Details.
    /// </summary>
    [DataContract(Name = "CacheColumnFilter", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class CacheColumnFilter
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
        /// Null until set. Each entry carries its own Operator and LogicalCondition, and this class
        /// keeps them in list order without evaluating them.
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
