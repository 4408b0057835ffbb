/*
 * User command with the same DeploymentOption and ServiceType members as DeploymentGroup; only the
 * contract name RedeploymentGroup separates the two on the wire.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "RedeploymentGroup", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class RedeploymentGroup : UserCommand
    {
        private DeploymentContext _deploymentoption;

        /// <summary>
        /// Both members are null when missing from the payload, because the serializer runs neither
        /// constructors nor field initializers.
        /// </summary>
        [DataMember(Name = "DeploymentOption")]
        public DeploymentContext DeploymentOption
        {
            get { return _deploymentoption; }
            set { _deploymentoption = value; }
        }

        private string _servicetype;

        [DataMember(Name = "ServiceType")]
        public string ServiceType
        {
            get { return _servicetype; }
            set { _servicetype = value; }
        }

        public override void Initialize()
        {
        }
    }
}
