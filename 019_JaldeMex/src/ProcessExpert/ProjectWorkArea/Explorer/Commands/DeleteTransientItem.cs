/*
 * Delete command for transient items in the project explorer tree, bound to the Delete key. It
 * shows the entry exactly when the base delete command can execute. It replaces the base
 * confirmation with a blocking yes/no message box. That box carries a detail panel built from the
 * item's identifier, its description and the graphic registered for its model type.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    using ClientEssentials.Commands;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;
    using FoundationEssentials.Commands;
    using Project;
    using Resources;

    /// <summary>
    /// Delete Command
    /// </summary>
    [KeyInputGestureBinding(KeyData.Delete)]
    [CommandBinding(typeof(TransientItemViewModel), CommandTriggers.UserNonIterating, CommandInvokingEnvironments.TreeList, "ProjectExplorer", DisplayOrder = 1, DisplayCategory = 102)]
    public class DeleteTransientItem : SingleTargetDeleteCommand
    {
        /// <summary>
        /// Validate the visibiliy
        /// </summary>
        public override void ValidateVisibility()
        {
            // Because visibility equals executability, the entry is hidden rather than shown
            // disabled when deletion is not possible.
            this.IsVisible = this.CanExecute();
        }

        /// <summary>
        /// Gets the user confirmation.
        /// </summary>
        /// <param name="confirmationTitle">The confirmation title.</param>
        /// <param name="confirmationMessage">The confirmation message.</param>
        /// <returns><c>true</c> if the user confirms the delete operation, else <c>false</c></returns>
        protected override bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            // The graphic key is looked up by the model's runtime type through the frame's
            // graphics, so it follows the concrete model class.
            var rowViewModel = (IViewModel)this.Target;
            var graphicKey = rowViewModel.Frame.Content.Graphics.GetGraphicDesign(rowViewModel.Model.GetType()).GraphicResourceKey;
            var project = rowViewModel.Model as ProjectItem;
            // These stay empty when the model is not a ProjectItem, and the detail panel then
            // shows only the graphic.
            var identifier = string.Empty;
            var description = string.Empty;

            if (project != null)
            {
                identifier = project.Identifier;
                description = project.Description;
            }

            var detailMessage = ViewModelMessageServiceHelper.GetDetailMessageBox(identifier, description, graphicKey, rowViewModel.Frame);
            detailMessage.OverrideContentFill = true;

            // No is the default result, and only an explicit Yes returns true, so any other answer
            // counts as a refusal. The icon is read from the TransientItemViewModel cast, which
            // matches the type the command binding targets.
            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(rowViewModel.Frame, confirmationMessage, confirmationTitle, ((TransientItemViewModel)rowViewModel).IconResourceKey, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No, detailMessage) == System.Windows.MessageBoxResult.Yes;
        }
    }
}
