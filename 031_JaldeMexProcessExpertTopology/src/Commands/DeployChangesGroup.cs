/*
 * Grouping command for deployment actions. Initialize asks DeploymentBroker for a deployment
 * context matching the target engine and service type, and keeps it only when it has a deployable.
 * CanExecute then decides availability from that stored context.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class DeployChangesGroup : UserCommand
    {
        [DataMember]
        public DeploymentContext DeploymentOption { get; set; }

        [DataMember]
        public string ServiceType { get; set; }

        public override bool CanExecute()
        {
            bool readyForDeploy = false;
            // No stored context gives false. A predictive engine that needs a controller stop
            // gives false. A predictive engine that needs none, or any non-predictive engine,
            // gives true.
            if (this.DeploymentOption != null)
            {
                var predictive = this.DeploymentOption.Engine as IPredictive;
                if (predictive != null)
                {
                    readyForDeploy = !predictive.IsControllerStopRequired;
                }
                else
                {
                    readyForDeploy = true;
                }
            }

            return readyForDeploy;
        }

        public override Result Execute()
        {
            //// THIS COMMAND IS EMPTY SHELL COMMAND AND IS ONLY USED TO GROUP COMMANDS.
            //// THIS SHOULD NOT BE TARGETTED AT ALL, HENCE THIS METHOD HAS BEEN MARKED AS 
            //// NOT SUPPORTED
            throw new System.NotSupportedException();
        }

        public override void Initialize()
        {
            // Target must be an IEngine, or the direct cast throws.
            DeploymentContext deploymentOption = DeploymentBroker.Instance.GetDeploymentContext((IEngine)this.Target, this.ServiceType);
            if (deploymentOption?.Deployable != null)
            {
                this.DeploymentOption = deploymentOption;
            }
        }
    }
}
