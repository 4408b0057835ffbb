/*
 * Abstract query base on QueryInfo that adds one serialized QueryParameters object. This gives
 * subclasses a shared slot for parameter values, column filters and sort order.
 */
using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Name = "QueryInfoWithParameters", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public abstract class QueryInfoWithParameters :
        QueryInfo
    {
        #region FEATUREIDEA: 1187657 - Multiple Query Parameters
        /// <summary>
        /// Null until set, so subclasses must not assume that parameters were sent.
        /// </summary>
        private QueryParameters _queryparameters;
    
        [DataMember(Name = "QueryParameters")]
        public QueryParameters QueryParameters
        {
            get { return _queryparameters; }
            set { _queryparameters = value; }
        }
        #endregion

        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
