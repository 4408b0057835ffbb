/*
 * A QueryInfo data contract with no data members. Any input it needs comes from its QueryInfo
 * base.
 */
namespace JaldeMex.ProcessExpert.Application.Queries
{
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Queries", Name="GetConnectableInstances")]
    public class GetConnectableInstances : QueryInfo
    {
        #region Method
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
