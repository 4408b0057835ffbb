/*
 * Deletes the selected graph folders after a yes/no confirmation, bound to right-click and the
 * Delete key. Initialize gathers the models of the selected GraphFolder targets into one
 * DeleteFolders command against the context's aggregate. Visibility depends on the first target
 * and enablement on that inner command. Execute builds the prompt, a generic text for several
 * targets or a named message with details for one, and runs the inner command only when the user
 * answers Yes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    using Resources = JaldeMex.ProcessExpert.CommonResources.Resources;
    /// <summary>
    /// Defined Command Invoked by JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.GraphGroupSelectionDelete
    /// </summary>
    [KeyInputGestureBinding(ModifierKeys.None, KeyData.Delete)]
    [CommandBinding(typeof(GraphFolder), Triggers = CommandTriggers.RightClick | CommandTriggers.InputGesture, InvokingEnvironment = CommandInvokingEnvironments.Text, DisplayCategory = CommandOrderCatalog.Delete, DisplayOrder = CommandOrderCatalog.DeleteOrder, SharedBehaviorGroup = CommandGroupCatalog.Delete)]
    public class GraphGroupSelectionDelete : MultiServerCommand
    {
        /// <summary>
        /// Initialize method for GraphSelect function
        /// </summary>
        public override void Initialize()
        {
            DisplayName = Resources.TextResources.ActionDelete;
            IconResourceKey = "IxDelete";

            // OfType drops targets that are not GraphFolder, so in a mixed selection only the
            // folders' models reach the delete. Cast<Object> turns them into a list of object for
            // Targets.
            var folders = AllTargets.OfType<GraphFolder>().Select(folder => folder.Model).Cast<Object>().ToList();

            InnerCommand = new Templatization.Commands.DeleteFolders
            {
                Aggregate = (JaldeMex.ProcessExpert.Data.Entity)Context.Aggregate,
                Targets = folders
            };
        }

        protected override Boolean IsVisibleCommand()
        {
            // Only the first target decides visibility, so AllTargets must be non-empty, and the
            // cast throws if that target is not a GraphGroup. Roots are hidden unless they are the
            // explorer root. For example, IsRoot true with IsExplorerRoot false gives false, and
            // IsRoot false gives true.
            var folder = (GraphGroup) AllTargets[0];
            return !folder.IsRoot || folder.IsExplorerRoot;
        }

        public override Boolean CanExecute()
        {
            return InnerCommand.IsEnabled;
        }

        private Boolean GetUserConfirmation(String confirmationMessage, Object detail)
        {
            // Blocks until the dialog closes, with No as the default button, so only an explicit
            // Yes returns true. The dialog carries the model of each selected view model as its
            // associated targets.
            return Context.ShowMessageBlockingAll(confirmationMessage,
                new MessageDialog
                {
                    CommandHeader = Resources.TextResources.ActionDelete,
                    AssociatedTargets = AllTargets.OfType<IViewModel>().Select(v => (Object)v.Model).ToList()
                },
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, detail) == MessageBoxResult.Yes;
        }

        public override Result Execute()
        {
            // Used only for the single-target detail, but the cast still runs when several folders
            // are selected.
            var folder = (GraphFolder) AllTargets[0];

            // With one target the folder-specific wording is formatted into the confirmation text.
            // With two or more, a generic multi-item message is used.
            var confirmationMessage = AllTargets.Count > 1
                ? Resources.TextResources.DeleteMultipleItem
                : String.Format(CultureInfo.CurrentCulture, Resources.TextResources.DeleteConfirmationMessage, Strings.ThisFolder);

            // For a single target the folder is converted into detail lines shown under the
            // TwsFolder resource key. With several targets no detail is shown.
            var detail = AllTargets.Count > 1
                ? null
                : new MessageBoxDetail(
                    (List<String>) ModelToDetailConverter.Instance.Convert(folder, null, null, null),
                    "TwsFolder", Context.ViewFrame);

            if (GetUserConfirmation(confirmationMessage, detail))
            {
                Context.Execute(InnerCommand);
                return new Result {IsSuccess = true};
            }
            // Declining also returns IsSuccess true, which is the same result as a confirmed
            // delete.
            return new Result { IsSuccess = true };
        }
    }
}
