/*
 * A QueryInfo data contract that declares no data members, under the Queries contract namespace.
 */
namespace JaldeMex.ProcessExpert.Application.Queries
{
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Queries", Name="GetInstanceName")]
    public class GetInstanceName : QueryInfo
    {
        #region Method
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
