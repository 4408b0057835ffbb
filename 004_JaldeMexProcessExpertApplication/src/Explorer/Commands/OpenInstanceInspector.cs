/*
 * Opens a modal inspector dialog for an instance item chosen in the application explorer, and
 * locks the instance's model in the view frame while the dialog is shown. Execute resolves the
 * target view model, sends a lock command through the frame's domain object service, shows the
 * dialog bound to an inspector view model, and decides in a finally block whether to send the
 * matching release command. Initialize sets the display texts, and CanExecute returns true
 * unconditionally.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using JaldeMex.ProcessExpert.Core.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using System;
    using System.Linq;
    using System.Windows;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Resources;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Inspector;

    /// <summary>
    /// The two bindings attach this command to both the lazy and the plain instance view model
    /// types, and the trigger flags are combined so either trigger invokes it.
    /// </summary>
    [CommandBindingAttribute(typeof(LazyApplicationInstanceViewModel), CommandTriggers.KeyboardAccelerator | CommandTriggers.DoubleClick, CommandInvokingEnvironments.Visual, "ApplicationExplorer", false, DisplayCategory = 7, DisplayOrder = 2)]
    [CommandBindingAttribute(typeof(InstanceViewModel), CommandTriggers.KeyboardAccelerator | CommandTriggers.DoubleClick, CommandInvokingEnvironments.Visual, "ApplicationExplorer", false, DisplayCategory = 7, DisplayOrder = 2)]
    public class OpenInstanceInspector : StaticTargetCommand
    {
        /// <summary>
        /// Gets the command target.
        /// </summary>
        /// <value>
        /// The command target.
        /// </value>
        private InstanceViewModel CommandTarget
        {
            get
            {
                // A lazy wrapper is unwrapped to its inner view model; any other target is cast
                // directly.
                var lazyInstance = this.Target as LazyInstanceViewModel;
                if (lazyInstance != null)
                {
                    return lazyInstance.ViewModel as InstanceViewModel;
                }

                return this.Target as InstanceViewModel;
            }
        }

        /// <inheritdoc />
        public override bool CanExecute()
        {
            return true;
        }

        /// <inheritdoc />
        public override Result Execute()
        {
            var commandTarget = this.CommandTarget;

            try
            {
                // The lock is sent before the dialog is built, so the finally block runs its
                // release logic even if building or showing the dialog throws.
                commandTarget.Frame.DomainObjectService.ExecuteCommand(new SetViewFrameLock { Target = commandTarget.Model, Purpose = InstantiationTextResources.InstanceInspectorLock });

                // The inspector view model is disposed as soon as the blocking dialog call
                // returns.
                using (var inspectorViewModel = new InspectorViewModel(commandTarget))
                {
                    var inspectorDialog = new InspectorDialog
                        {
                            DataContext = inspectorViewModel,
                            IconPath = (UIElement)new GraphicDesignConverter().Convert(commandTarget, null, null, null),
                            Title = commandTarget.Identifier + ": " + InstantiationTextResources.InstanceInspector,
                            AllowDrop = false
                        };

                    // This call blocks until the user closes the dialog.
                    ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(commandTarget.Frame, inspectorDialog);
                }
            }
            finally
            {
                // The search looks for the first active frame in the workspace of the parent
                // item's frame; release is sent either when none is found or when the found frame
                // still reports active.
                var searchResultPopoutFrameViewModel = (commandTarget.ParentItemViewModel.Frame.Content as FrameViewModel).InnerWorkspace.AllFrames.FirstOrDefault(x => x.IsActive);
                if (searchResultPopoutFrameViewModel != null)
                {
                    // The frame was selected for being active, so the lock is released while the
                    // frame remains active.
                    if (searchResultPopoutFrameViewModel.IsActive)
                    {
                        commandTarget.Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock { Target = commandTarget.Model });
                    }
                }
                else
                {
                    commandTarget.Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock { Target = commandTarget.Model });
                }
            }

            // Success is reported once the finally block has run, whatever the dialog's outcome.
            return new ResultValue<bool> { IsSuccess = true };
        }

        /// <inheritdoc />
        public override void Initialize()
        {
            this.DisplayName = InstantiationTextResources.InstanceInspector;
            this.AdditionalInfo = InstantiationTextResources.InstanceInspector;
        }
    }
}
