/*
 * Declares three deployment entry points for a view model: full deploy, deploy of changes, and
 * redeploy, each driven by a DeploymentContext.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
	public interface IDeploymentTargetViewModel
	{
		void Deploy(DeploymentContext deploymentContext);
		void DeployChanges(DeploymentContext deploymentContext);

		void ReDeploy(DeploymentContext deploymentContext);
	}
}
