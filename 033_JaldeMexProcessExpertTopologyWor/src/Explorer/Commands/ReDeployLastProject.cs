/*
 * Offers a redeploy of the last project through a RedeploymentGroup inner command, which
 * Initialize builds for the target's model using the subclass's ServiceType. CanExecute first
 * rejects a station node that is being edited with at most one service handler entry. It then
 * enables the command only when the group's deployment service holds deployment info and the group
 * is enabled and visible; otherwise it sets a localized reason naming the ReDeploy operation.
 * Execute redeploys through the target's IDeploymentTargetViewModel when the broker supports the
 * option, and returns success on every path.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;
using JaldeMex.ProcessExpert.TopologyWorkArea.IServices.PredefinedClasses;
using JaldeMex.ProcessExpert.TopologyWorkArea.Pe;
using JaldeMex.ProcessExpert.TopologyWorkArea.Repository;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.Controls;
using JaldeMex.ProcessExpert.TopologyWorkArea.ViewModels;
using System;
using System.Globalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
	public abstract class ReDeployLastProject : StaticTargetCommand, IWellKnownCommandHolder
	{
		#region Properties
		public UserCommand InnerCommand
		{
			get;
			set;
		}
		#endregion

		#region Base class overrides

		public abstract string ServiceType { get; }

		public override bool CanExecute()
		{
			var stationViewModel = Target as StationNodeViewModel;
			// For example, a station in edition with zero or one ServiceHandlersData entries
			// returns false here without setting ReasonIfDisabled.
			if ((stationViewModel != null) && stationViewModel.EditionInProgress && (stationViewModel.ServiceHandlersData.Count <= 1))
			{
				return false;
			}
			
			var innerCommand = InnerCommand as RedeploymentGroup;
			if ((innerCommand != null) && (innerCommand.DeploymentOption != null))
			{
			    // The deployment service is cast to IDeploymentExecutionService; a null or empty
			    // DeploymentInfo falls through to the disable reason below.
			    if ((((IDeploymentExecutionService) innerCommand.DeploymentOption.DeploymentService).DeploymentInfo != null) && ((IDeploymentExecutionService) innerCommand.DeploymentOption.DeploymentService).DeploymentInfo.Any())
				{
					return innerCommand.IsEnabled && innerCommand.IsVisible;
				}
			}

			// Reached when the group or its option is missing or there is no deployment info; a
			// group that has info but is disabled or hidden returns false above without this
			// reason.
			ReasonIfDisabled = string.Format(CultureInfo.CurrentCulture, TopologyTextResources.ExecutionContextmenuDisableReason, TopologyHelper.GetDisplayName(EngineOperation.ReDeploy));
			return false;
		}

		/// <summary>
		/// Executes the command service to ReDeploy Project.
		/// </summary>
		/// <returns></returns>
		public override Result Execute()
		{
			var innerCommand = InnerCommand as RedeploymentGroup;
			if ((innerCommand != null) && (innerCommand.DeploymentOption != null))
			{
				var deploymentOption = innerCommand.DeploymentOption;

				if (DeploymentBroker.Instance.IsSupportedContext(deploymentOption, EngineOperation.ReDeploy))
				{
					var deploymentTarget = (IDeploymentTargetViewModel)Target;
					deploymentTarget.ReDeploy(deploymentOption);
				}
			}

			// Success is returned even when the option is missing or unsupported and nothing is
			// redeployed.
			return new Result { IsSuccess = true };
		}

		#endregion

		#region ICConsoleCommand overrides

		public override void Initialize()
		{
			DisplayName = TopologyTextResources.ReDeployLastProject;
			// Target must be an IViewModel here; the cast throws otherwise, and InnerCommand stays
			// unset.
			InnerCommand = new RedeploymentGroup() { Target = ((IViewModel)Target).Model, ServiceType = ServiceType };
		}
		#endregion
	}

}
