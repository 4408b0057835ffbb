/*
 * Defines the DeployChanges user command, which carries a deployment context, the set of selected
 * changes and the engine information needed to apply them. Each member is a field-backed property
 * that stores what it is given, with no default beyond null and no checks, so the receiver sees
 * exactly the sender's values.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.BasicTypes;
using JaldeMex.ProcessExpert.FoundationEssentials.Templates;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Critical;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Procedure;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    /// <summary>
    /// Class for DeployChanges Command.
    /// </summary>
    [DataContract(Name="DeployChanges", Namespace="JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class DeployChanges : JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand
    {
		#region DataContract Members

        /// <summary>
        /// DeploymentContext
        /// </summary>
        private JaldeMex.ProcessExpert.Topology.Transient.DeploymentContext _deploymentcontext;

        /// <summary>
        ///  Deploy context
        /// </summary>
        [DataMember(Name = "DeploymentContext")]
        public JaldeMex.ProcessExpert.Topology.Transient.DeploymentContext DeploymentContext 
        { 
            get { return _deploymentcontext; } 
            set
            {
                // Uses the same DeploymentContext type and wire name as the Deploy command, so
                // both commands serialize this member identically.
                _deploymentcontext = value;
            }
        }

        /// <summary>
        /// All Selected Changes for Online Deployment
        /// </summary>
        private IDeployableChanges _selectedchanges;

        /// <summary>
        /// All Selected Changes for Online Deployment
        /// </summary>
        [DataMember(Name = "SelectedChanges")]
        public IDeployableChanges SelectedChanges 
        { 
            // Typed as an interface, so the serializer can only write and read it when the runtime
            // object's concrete type is known to it; otherwise serialization fails.
            get { return _selectedchanges; } 
            set
            {
                _selectedchanges = value;
            }
        }

        /// <summary>
        ///  EngineInformation
        /// </summary>
        private JaldeMex.ProcessExpert.Topology.Transient.EngineInformation _engineinformation;

        /// <summary>
        /// Information of the Engine like Engine IP Address, Credentials, Device MAC Address, etc.
        /// </summary>
        [DataMember(Name = "EngineInformation")]
        public JaldeMex.ProcessExpert.Topology.Transient.EngineInformation EngineInformation 
        { 
            // Null by default; the assigned object is stored without validation.
            get { return _engineinformation; } 
            set
            {
                _engineinformation = value;
            }
        }
        #endregion DataContract Members

        /// <summary>
        /// Overrides the base hook with no work, leaving all three members as the sender set them.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
