/*
 * Static-target command whose single payload is a DeploymentInfo object, sent under the wire name
 * DeployInformation.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "LockEntityForRefineOnline", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class LockEntityForRefineOnline : StaticTargetCommand
    {
        private DeploymentInfo _deployinformation;

        /// <summary>
        /// The element name DeployInformation is fixed by the attribute, so the property can be
        /// renamed without changing the contract.
        /// </summary>
        [DataMember(Name = "DeployInformation")]
        public DeploymentInfo DeployInformation
        {
            get { return _deployinformation; }
            set { _deployinformation = value; }
        }

        public override void Initialize()
        {
        }
    }
}
