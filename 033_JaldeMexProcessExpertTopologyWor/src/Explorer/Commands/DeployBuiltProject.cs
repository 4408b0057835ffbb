/*
 * Offers a deploy action by wrapping a DeploymentGroup as its inner command, which Initialize
 * builds for the target's model using the subclass's ServiceType. CanExecute and Execute both read
 * the group's DeploymentOption, and Execute deploys through the target's
 * IDeploymentTargetViewModel only when the broker supports that option for the Deploy operation.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
	public abstract class DeployBuiltProject : StaticTargetCommand, IWellKnownCommandHolder
	{
		#region Properties
		public UserCommand InnerCommand
		{
			get;
			set;
		}

		public abstract string ServiceType { get; }
		#endregion

		#region Base class overrides

		public override bool CanExecute()
		{
			var innerCommand = InnerCommand as DeploymentGroup;
			// Enablement is delegated to the inner group: a missing group or option, or a disabled
			// or hidden group, disables this command.
			return (innerCommand != null) && (innerCommand.DeploymentOption != null) && (innerCommand.IsEnabled && innerCommand.IsVisible);
		}

		/// <summary>
		/// Executes the console command service to DeployBuiltProject.
		/// </summary>
		/// <returns></returns>
		public override Result Execute()
		{
			var innerCommand = InnerCommand as DeploymentGroup;
			if ((innerCommand != null) && (innerCommand.DeploymentOption != null) && (innerCommand.DeploymentOption != null) && DeploymentBroker.Instance.IsSupportedContext(innerCommand.DeploymentOption, EngineOperation.Deploy))
			{
				var deploymentTarget = (IDeploymentTargetViewModel)Target;
				deploymentTarget.Deploy(innerCommand.DeploymentOption);
			}

			// Success is reported even when the checks fail and nothing is deployed.
			return new Result { IsSuccess = true };
		}

		#endregion

		#region ICConsoleCommand overrides

		public override void Initialize()
		{
			DisplayName = TopologyTextResources.DeployBuiltProject;

			// Initialize must run before CanExecute or Execute; until then InnerCommand is null
			// and both take their fallback paths.
			InnerCommand = new DeploymentGroup() { Target = ((IViewModel)Target).Model, ServiceType = ServiceType };
		}

		#endregion
	}
}
