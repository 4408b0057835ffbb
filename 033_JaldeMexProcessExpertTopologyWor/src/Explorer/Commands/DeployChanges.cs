namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using System;
    using System.Globalization;
    using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

    /// <summary>
    /// The Deploy Changes Command.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces",
        Justification = "To reduce the conflicts between namespace and type DeployChanges.")]
    public abstract class DeployChanges : StaticTargetCommand, IWellKnownCommandHolder
    {
        /// <summary>
        /// Gets the Service type.
        /// </summary>
        public abstract string ServiceType { get; }

        /// <summary>
        /// Gets or sets the Inner command.
        /// </summary>
        public UserCommand InnerCommand { get; set; }
        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <returns>
        /// True if this instance can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            // A station that is being edited and has at most one service handler cannot deploy,
            // and no disabled reason is given in that case.
            if (base.Target is StationNodeViewModel && ((StationNodeViewModel)Target).EditionInProgress && ((StationNodeViewModel)this.Target).ServiceHandlersData.Count <= 1)
            {
                return false;
            }

            // The null check is redundant after the type test; a DeployChangesGroup with no
            // deployment option falls to the disabled branch.
            if (this.InnerCommand is DeployChangesGroup && this.InnerCommand != null && ((DeployChangesGroup)this.InnerCommand).DeploymentOption != null)
            {
                return ((DeployChangesGroup)this.InnerCommand).IsEnabled && ((DeployChangesGroup)this.InnerCommand).IsVisible;
            }
            else
            {
                // The disabled reason names the deploy operation by its display name, formatted
                // for the current culture.
                this.ReasonIfDisabled = string.Format(CultureInfo.CurrentCulture, TopologyTextResources.ExecutionContextmenuDisableReason, TopologyHelper.GetDisplayName(EngineOperation.DeployChanges));
                return false;
            }
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            // Execute the encapsulated command
            if (this.InnerCommand is DeployChangesGroup && this.InnerCommand != null && ((DeployChangesGroup)this.InnerCommand).DeploymentOption != null)
            {
                // Deployment runs only when the broker supports the option for this operation;
                // otherwise nothing happens, yet success is still returned.
                if (DeploymentBroker.Instance.IsSupportedContext(((DeployChangesGroup)this.InnerCommand).DeploymentOption, EngineOperation.DeployChanges))
                {
                    ((IDeploymentTargetViewModel)this.Target).DeployChanges(((DeployChangesGroup)this.InnerCommand).DeploymentOption);
                }
            }

            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            // ServiceType comes from the derived class and is passed down so the group can resolve
            // the deployment option.
            this.InnerCommand = new DeployChangesGroup { Target = ((IViewModel)this.Target).Model, ServiceType = this.ServiceType };

            // Manage the display name and resource key
            this.DisplayName = TopologyTextResources.DeployChanges;
        }
    }
}
