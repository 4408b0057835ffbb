/*
 * Extends the common Result with a Summary, which is serialized under that name. The summary stays
 * null unless a caller sets it.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Callenix.Topology
{
    [DataContract(Name = "DeployResult", Namespace = "JaldeMex.ProcessExpert.Callenix.Topology")]
    public class DeployResult : Result
    {
        private Summary _summary;

        [DataMember(Name = "Summary")]
        public Summary Summary
        {
            get => _summary;
            set => _summary = value;
        }
    }
}
