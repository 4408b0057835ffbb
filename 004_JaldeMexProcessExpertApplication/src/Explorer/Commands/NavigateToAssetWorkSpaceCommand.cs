/*
 * Context-menu command on a lazily loaded application instance that lists the asset workspaces
 * linking that instance. CanExecute and Execute scan the same collection: the workspaces of the
 * first links workspace in the frame's tree browser, matching each one's application instance keys
 * against the target entity's key. Execute gathers every match into a dialog and holds a
 * view-frame lock on the instance while that dialog is open.
 */
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Application;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(LazyApplicationInstanceViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Client, "ApplicationExplorer", false,
        DisplayCategory = 1, DisplayOrder = 3)]
    public class NavigateToAssetWorkSpaceCommand : StaticTargetCommand
    {
        /// <summary>
        /// True when at least one workspace links the target; a target of another type or a frame
        /// without a FrameViewModel gives false.
        /// </summary>
        public override bool CanExecute()
        {
            var result = false;

            var applicationInstanceViewModel = Target as LazyApplicationInstanceViewModel;

            if (applicationInstanceViewModel != null)
            {
            var frame = applicationInstanceViewModel.Frame.Content as FrameViewModel;
            if (frame == null)
            {
                return false;
            }

            foreach (var workspace in frame.TreeViewBrowserViewModel.AssetWorkspaceTreeViewModel.LinksWorkSpace.FirstOrDefault().WorkSpaces)
            {
                // The loop keeps going after a hit, so the result only records whether any
                // workspace matched.
                if ((workspace.Model as AssetWorkSpace).ApplicationInstances.Select(instance => instance.Key).Any(instanceKey => instanceKey == ((JaldeMex.ProcessExpert.Data.Entity)applicationInstanceViewModel.Model).Key))
                {
                    result = true;
                }
            }
            }
            return result;
        }

        public override Result Execute()
        {
            // Collects every matching workspace, not just the first, so the dialog can list all of
            // them.
            var foundWorkspaceViewModel = new List<WorkSpaceViewModel>();
            var applicationInstanceViewModel = Target as LazyApplicationInstanceViewModel;

            if (applicationInstanceViewModel != null)
            {
                var frame = applicationInstanceViewModel.Frame.Content as FrameViewModel;
                if (frame == null)
                {
                    // Without a FrameViewModel nothing is shown, yet the command still reports
                    // success.
                    return new ResultValue<bool> { IsSuccess = true };
                }

                foreach (var workspace in frame.TreeViewBrowserViewModel.AssetWorkspaceTreeViewModel.LinksWorkSpace.FirstOrDefault().WorkSpaces)
                {
                    if ((workspace.Model as AssetWorkSpace).ApplicationInstances.Select(instance => instance.Key).Any(instanceKey => instanceKey == ((JaldeMex.ProcessExpert.Data.Entity)applicationInstanceViewModel.Model).Key))
                    {
                        foundWorkspaceViewModel.Add(workspace);
                    }
                }

                try
                {
                    // The view model gets the matches and the instance key, and is disposed when
                    // the dialog closes.
                    using (var showWorkspacesViewModel = new ShowWorkspacesViewModel(foundWorkspaceViewModel, ((JaldeMex.ProcessExpert.Data.Entity)applicationInstanceViewModel.Model).Key))
                    {
                        // Locks the instance's view frame before the dialog opens; the finally
                        // block releases it whether or not showing the dialog throws.
                        applicationInstanceViewModel.Frame.DomainObjectService.ExecuteCommand(new SetViewFrameLock { Target = applicationInstanceViewModel.Model, Purpose = "Show Workspaces Lock" });
                        var dialog = new ShowWorkspacesDialog
                        {
                            DataContext = showWorkspacesViewModel,
                            IconPath = System.Windows.Application.Current.TryFindResource("IxApplication") as Path,
                            Title = applicationInstanceViewModel.Identifier + ": Show Workspaces",
                            AllowDrop = false
                        };

                        // Blocks until the dialog closes, so the using block and the lock stay
                        // live for its whole lifetime.
                        ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(frame.Frame, dialog);
                    }
                }
                finally
                {
                    applicationInstanceViewModel.Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock { Target = applicationInstanceViewModel.Model });
                }

            }

            return new ResultValue<bool> { IsSuccess = true };
        }

        public override void Initialize()
        {
            // Label and extra info share one resource string.
            DisplayName = ApplicationTextResources.NavigateToWorkspace;
            AdditionalInfo = ApplicationTextResources.NavigateToWorkspace;
           
        }
    }
}
