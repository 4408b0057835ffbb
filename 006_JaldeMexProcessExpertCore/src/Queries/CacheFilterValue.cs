/*
 * Holds one filter condition: a single Value or a list of Values, together with a FilterOperator
 * and a LogicalOperator. All of these are serialized exactly as given.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// CacheFilterValue holds the Value and Operator
    /// </summary>
    [DataContract(Name = "CacheFilterValue", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class CacheFilterValue
    {
        #region FEATUREIDEA: 1258729 - Implement Cache Filtering
        /// <summary>
        /// Value
        /// </summary>
        private object _value;

        /// <summary>
        /// Value and Values are typed object, so whatever is put in them must be a type the data
        /// contract serializer knows, or serialization fails.
        /// </summary>
        [DataMember(Name = "Value")]
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Values
        /// </summary>
        private List<object> _values;

        [DataMember(Name = "Values")]
        public List<object> Values
        {
            get { return _values; }
            set { _values = value; }
        }

        /// <summary>
        /// FilterOperator
        /// </summary>
        private FilterOperator _operator;

        /// <summary>
        /// Both operators are enums, so an instance where they were never set carries their default
        /// value of 0.
        /// </summary>
        [DataMember(Name = "Operator")]
        public FilterOperator Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        /// <summary>
        /// LogicalOperator
        /// </summary>
        private LogicalOperator _logicalcondition;

        [DataMember(Name = "LogicalCondition")]
        public LogicalOperator LogicalCondition
        {
            get { return _logicalcondition; }
            set { _logicalcondition = value; }
        }
        #endregion
    }
}
