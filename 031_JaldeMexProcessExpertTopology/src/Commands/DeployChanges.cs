/*
 * Serializable user command that deploys selected changes to an engine through the context's
 * deployment service and returns that service's result as is. As in Deploy, it registers a
 * deployment failure before the call and resets it in a finally block. The reset therefore runs
 * whether DeployChanges returns or throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type DeployChanges.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class DeployChanges : UserCommand
    {
        [DataMember]
        public DeploymentContext DeploymentContext { get; set; }

        [DataMember]
        public IDeployableChanges SelectedChanges { get; set; }

        [DataMember]
        public EngineInformation EngineInformation { get; set; }

        public override Result Execute()
        {
            // The format string repeats its single argument, giving "Last Deploy Changes operation
            // was unsuccessful due to server crash. Please do the Deploy Changes operation again".
            long loggerId = DeploymentFailureLoggerHelper.SetDeploymentFailure(DeploymentContext.Engine, "Deploy Changes", String.Format(CultureInfo.InvariantCulture, "Last {0} operation was unsuccessful due to server crash. Please do the {0} operation again", "Deploy Changes"));
            try
            {
                // Unlike Deploy, this command writes no audit action or progress.
                return this.DeploymentContext.DeploymentService.DeployChanges(this.DeploymentContext.Deployable, this.SelectedChanges, this.EngineInformation);
            }
            finally
            {
                DeploymentFailureLoggerHelper.ResetDeploymentFailure(loggerId, DeploymentContext.Engine);
            }
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            DisplayName = "Deploy Changes / Undo Online Changes";
        }
    }
}
