/*
 * A QueryInfo data contract with no members of its own. Its contract Name matches the class name.
 */
namespace JaldeMex.ProcessExpert.Application.Queries
{
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Queries", Name="GetInstanceForEdition")]
    public class GetInstanceForEdition : QueryInfo
    {
        #region Method
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
