/*
 * A QueryInfo data contract with no data members of its own, declared under the Queries contract
 * namespace.
 */
namespace JaldeMex.ProcessExpert.Application.Queries
{
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Queries", Name="GetApplicationRoot")]
    public class GetApplicationRoot : QueryInfo
    {
        #region Method
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
