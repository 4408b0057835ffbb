/*
 * Opens a modal dialog that lists the application instances of the targeted asset workspace. The
 * command is enabled only when that workspace's model holds at least one instance. While the
 * dialog is open, the workspace's view frame is locked through a domain command. The release is
 * sent from a finally block, so it also runs when building or showing the dialog throws. The
 * dialog's view model is disposed by the using block after the dialog closes.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Windows;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    /// <summary>
    /// The command to show instances.
    /// </summary>
    [CommandBinding(typeof(AssetWorkSpaceViewmodel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.WorkArea, DisplayOrder = 32)]
    public class ShowInstances : StaticTargetCommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>
        /// The Result of the command.
        /// </returns>
        public override Result Execute()
        {
            AssetWorkSpaceViewmodel activeWorkspace = this.Target as AssetWorkSpaceViewmodel;
            // A non-workspace target returns failure before the try, so no lock release is sent
            // for it.
            if (activeWorkspace == null) return new ResultValue<bool> { IsSuccess = false };
            try
            {
                using (var showInstancesView_vm = new ShowInstancesViewModel(activeWorkspace))
                {
                    // The lock is taken inside the try, so the finally block releases it on every
                    // exit path that reaches this point.
                    activeWorkspace.Frame.DomainObjectService.ExecuteCommand(new SetViewFrameLock { Target = activeWorkspace.Model, Purpose = "Show Instances Lock" });
                    ShowInstancesDialog showInstancesView = new ShowInstancesDialog
                    {
                        DataContext = showInstancesView_vm,
                        IconPath = System.Windows.Application.Current.TryFindResource("IxApplication") as System.Windows.Shapes.Path,
                        Title = activeWorkspace.Identifier + ": Show Instances",
                        AllowDrop = false
                    };
                    // The view model is filled before the blocking dialog appears, so the list is
                    // populated when it first shows.
                    showInstancesView_vm.ShowInstances();
                    // This call blocks until the user closes the dialog. Only then does the using
                    // block dispose the view model, after which the finally block releases the
                    // lock.
                    ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(activeWorkspace.Frame, showInstancesView);
                }
            }
            finally
            {
                activeWorkspace.Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock { Target = activeWorkspace.Model });
            }
            return new ResultValue<bool> { IsSuccess = true };
        }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        /// <returns>
        /// true if this instance can execute.
        /// </returns>
        public override bool CanExecute()
        {
            bool result = false;

            AssetWorkSpaceViewmodel activeWorkspace = this.Target as AssetWorkSpaceViewmodel;

            if (activeWorkspace != null)
            {
                result = true;
                // The model is cast to AssetWorkSpace to read its instance count. A workspace with
                // zero instances makes CanExecute return false, and so does any target that is not
                // an AssetWorkSpaceViewmodel.
                if (((JaldeMex.ProcessExpert.Application.AssetWorkSpace)activeWorkspace.Model).ApplicationInstances.Count == 0)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Method called for initializing the command.
        /// </summary>
        public override void Initialize()
        {
            base.DisplayName = "Show Instances";
        }
    }
}
