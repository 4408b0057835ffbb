/*
 * A QueryInfo data contract with no data members of its own. Its contract namespace is the
 * Commands one, matching the C# namespace it sits in.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="GetAssetWorkSpaceRoot")]
    public class GetAssetWorkSpaceRoot : QueryInfo
    {
        #region Method
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
