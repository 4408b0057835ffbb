/*
 * Declares a query on QueryInfo with no input members of its own. It is serialized under the
 * IsOfflineSecurityEnabled name in the Project.Queries namespace.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// from IFT-ID  1692170
    /// </summary>
    [DataContract(Name = "IsOfflineSecurityEnabled", Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class IsOfflineSecurityEnabled : QueryInfo
    {
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
