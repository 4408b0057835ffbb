/*
 * Asks whether to save when the templatizer wrap container closes, and reacts to failed commands.
 * Closing opens a SaveGenieDialog bound to a VersionInfoViewModel on the UI dispatcher. If the
 * user answers Yes, the chosen version and change description are copied into the
 * SaveIncludeProject command held in Parameters. Fault handling first runs the base handler, then
 * may trigger the ribbon Close command or close the window.
 */
namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    using Resources.Views.Templatizer;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using JaldeMex.ProcessExpert.Vjc.Templatization.Commands;
    using JaldeMex.ProcessExpert.Vjc.Templatization.Exceptions;
    using JaldeMex.ProcessExpert.ClientEssentials.Commands;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// This class is used for Save Include Project view
    /// </summary>
    public class VjcWrapContainerViewModel : WrapContainerViewModel
    {
        /// <summary>
        /// Gets or sets parent viewModel.
        /// </summary>
        /// <value>The parent view model.</value>
        public TemplatizerViewModel ParentViewModel { get; set; }

        /// <summary>
        /// Contextual help data
        /// </summary>
        /// <returns></returns>
        public override string GetContextualhelpinfo()
        {
            return "GT.GenieTemplatizerDialog";
        }

        /// <summary>
        /// Questions the save on close.
        /// </summary>
        /// <param name="isExtracted">if set to <c>true</c> [is extracted].</param>
        /// <returns>Message box result.</returns>
        protected override MessageBoxResult QuestionSaveOnClose(bool isExtracted = false)
        {
            // The lambdas below always assign result, but the compiler cannot prove that, so it
            // needs this initial value before it can be read after Invoke.
            MessageBoxResult result = MessageBoxResult.None;

            var dialog = new SaveGenieDialog();
            // The title is built with the invariant culture, so project "A" at version "1.2" gives
            // "'A (1.2)': " followed by the localized save text.
            dialog.Title = string.Format(
                CultureInfo.InvariantCulture,
                "'{0} ({1})': {2}",
                this.ParentViewModel.CurrentProject.Identifier,
                this.ParentViewModel.CurrentProject.Version,
                TextResources.ActionSave);
            // The icon is taken from the same resource key as the container, and
            // VersionInfoViewModel reuses that key for its own message boxes.
            dialog.IconPath = new System.Windows.Shapes.Path() { Data = Application.Current.TryFindResource(this.Parameters.IconResourceKey) as System.Windows.Media.Geometry };
            // The dialog is passed in as the feedback owner, so the view model's YesCommand can
            // end the dialog with a Yes result.
            var viewModel = new VersionInfoViewModel(this.WrapViewModel.Frame, this.ParentViewModel.CurrentProject, dialog);
            viewModel.IconResourceKey = this.Parameters.IconResourceKey;
            // The only difference between the branches is the owner frame: the owner view model's
            // frame normally, and the wrap view's own frame when extracted.
            if (!isExtracted)
            {
                // Dispatcher.Invoke runs synchronously on the UI thread and the dialog blocks, so
                // result holds the user's answer once Invoke returns.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    dialog.DataContext = viewModel;
                    result = ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(this.GetOwnerViewModelFrame(), dialog, false);
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    dialog.DataContext = viewModel;
                    result = ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(this.WrapViewModel.Frame, dialog, false);
                });
            }

            // Only a Yes answer changes the save command; any other result is returned as is.
            if (result == MessageBoxResult.Yes)
            {
                SaveIncludeProject saveCommand = this.Parameters.SaveCommand as SaveIncludeProject;
                saveCommand.Description = viewModel.ChangeDescription;
                saveCommand.Version = viewModel.Version;
                this.Parameters.SaveCommand = saveCommand;
            }

            return result;
        }

        /// <summary>
        /// Handles the fault.
        /// </summary>
        /// <param name="commandResult">The command result.</param>
        protected override void HandleFault(Result commandResult)
        {
            // The base handler runs first, and the extra steps below follow it.
            base.HandleFault(commandResult);
            // With no genie selected, the container fires the main menu's ribbon "Close" command.
            if (this.ParentViewModel.DetailCollectionViewModel.SelectedGenie == null)
            {
                ((ContextMenuCommand)this.ParentViewModel.Frame.DomainObjectService.GetCommandTriggersCommands(null, this.ParentViewModel, null, CommandTriggers.Ribbon, true, "Tws.$MainMenu").Where(x => x.Name == "Close").Cast<ClientCommand>().FirstOrDefault()).UserCommand.Execute();
            }

            // A ProjectDeletedFault also closes the wrap container window.
            if (commandResult.Fault is ProjectDeletedFault)
            {
                this.CloseWrapContainerWindow();
            }
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>result</returns>
        protected override Result Execute(CommandInfo command)
        {
            // Commands are passed straight to CommandExecution, with no extra handling here.
            return this.CommandExecution(command);
        }

        /// <summary>
        /// Resets the closing status.
        /// </summary>
        protected override void ResetClosingStatus()
        {
        }
    }
}
