/*
 * Serializable user command that pairs a deployment context with a service type string.
 * RedeploymentGroup has the same two members, names and types and differs only by contract name.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "DeploymentGroup", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class DeploymentGroup : UserCommand
    {
        private DeploymentContext _deploymentoption;

        /// <summary>
        /// The wire name DeploymentOption is fixed here even though the type is DeploymentContext,
        /// so renaming the property keeps the element name.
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
