using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using Telerik.Windows.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    /// <summary>
    /// Navigates from an application instance to its linked workspace
    /// </summary>
    public class WorkspaceNavigationCommand : StaticTargetCommand
    {
        /// <summary>
        /// Sets or gets the target workspace viewmodel
        /// </summary>
        public WorkSpaceViewModel TargetWorkspaceViewModel { get; set; }
        
        /// <summary>
        /// Method to determine whether the command can execute
        /// </summary>
        /// <returns>always true</returns>
        public override bool CanExecute()
        {
            // The display text is refreshed on every check because the target workspace can be
            // assigned after Initialize runs.
            if (this.TargetWorkspaceViewModel != null)
            {
                this.DisplayName = this.TargetWorkspaceViewModel.Identifier;
                this.AdditionalInfo = string.Format(CultureInfo.CurrentUICulture, ApplicationWorkArea.Resources.ApplicationTextResources.NavigateToWorkspaceInstance, this.DisplayName);
            }
            // Always returns true, even while no workspace is set; Execute then does nothing.
            return true;
        }

        /// <summary>
        /// Method to execute the command
        /// </summary>
        /// <returns>a successful result</returns>
        public override Result Execute()
        {
            if (this.TargetWorkspaceViewModel != null)
            {
                // Assumes the target is a LazyApplicationInstanceViewModel holding an
                // ApplicationInstance; the key lets the workspace select the matching node.
                long appInstanceKey = ((Target as LazyApplicationInstanceViewModel).Model as Application.ApplicationInstance).Key;
                (this.TargetWorkspaceViewModel as AssetWorkSpaceViewmodel).OpenAssetWorkspaceAndSelectedNode(appInstanceKey);
            }
            
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Initializes the command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
