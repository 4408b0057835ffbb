/*
 * Gathers the project identifiers of the current deployable and of the last primary and standby
 * deployables into one ProjectIdentifiersOfDeployables, returned in a result always marked
 * successful.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetProjectIdentifierForDeployable : QueryInfo
    {
        [DataMember]
        public IDeployable CurrentDeployable { get; set; }

        [DataMember]
        public IDeployable LastDeployablePrimary { get; set; }

        [DataMember]
        public IDeployable LastDeployableStandby { get; set; }

        public override Result Execute()
        {
            // A null deployable yields an empty string instead of throwing, so all three fields
            // are always non-null when the deployables' own identifiers are. For example, with
            // only CurrentDeployable set, both "last" identifiers come back empty.
            var projectIdentifier = new ProjectIdentifiersOfDeployables
                                        {
                                            LastDeployablePrimaryIdentifier = LastDeployablePrimary != null ? LastDeployablePrimary.ProjectIdentifier : string.Empty,
                                            CurrentDeployableIdentifier = CurrentDeployable != null ? CurrentDeployable.ProjectIdentifier : string.Empty,
                                            LastDeployableStandbyIdentifier = LastDeployableStandby != null ? LastDeployableStandby.ProjectIdentifier : string.Empty
                                        };
            return new ResultObject<ProjectIdentifiersOfDeployables> { IsSuccess = true, Result = projectIdentifier };
        }
    }
}
