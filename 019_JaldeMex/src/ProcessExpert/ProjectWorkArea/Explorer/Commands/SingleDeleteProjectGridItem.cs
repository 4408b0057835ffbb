/*
 * Asks the user to confirm deleting one item from the project explorer; the command is bound to
 * the explorer's Edit menu and the Delete key. The GetUserConfirmation override shows a Yes/No
 * dialog with a detail panel built from the item's graphic, identifier and description.
 */
using System.Diagnostics.CodeAnalysis;
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using Project = JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    using ClientEssentials.UIFramework;
    using CommonResources.Resources;
    using ClientEssentials.Commands;
    using FoundationEssentials.Commands;

    /// <summary>
    /// Class to delete the single project grid item
    /// </summary>
    [CommandBinding(typeof(ExplorerContainerViewModelBase),
        FoundationEssentials.Commands.CommandTriggers.Menu | FoundationEssentials.Commands.CommandTriggers.KeyShortcut,
        FoundationEssentials.Commands.CommandInvokingEnvironments.Client,
        "ProjectExplorer",
        DisplayOrder = 1,
        DisplayCategory = (int)DisplayCategoryList.Edit)]
    [KeyInputGestureBinding(KeyData.Delete)]
    public class SingleDeleteProjectGridItem : SingleTargetDeleteCommand
    {
        /// <summary>
        /// Get confirmation from user to delete the single project grid item
        /// </summary>
        /// <param name="confirmationTitle">Confirmation title parameter</param>
        /// <param name="confirmationMessage">Confirmation message parameter</param>
        /// <returns>True, if user confirm to delete the single project grid item, else false</returns>
        protected override bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            var target = (IViewModel)Target;

            // The graphic resource key is looked up in the frame's graphic designs by the runtime
            // type of the model.
            string resourceKey = target.Frame.Content.Graphics.GetGraphicDesign(target.Model.GetType()).GraphicResourceKey;

            var projectItem = target.Model as JaldeMex.ProcessExpert.Project.ProjectItem;
            string name = string.Empty;
            string description = string.Empty;
            // Models that are not ProjectItems get an empty name and description in the detail
            // panel.
            if (projectItem != null)
            {
                name = projectItem.Identifier;
                description = projectItem.Description;
            }
            var messageBoxData = ClientEssentials.UIFramework.Helpers.ViewModelMessageServiceHelper.GetDetailMessageBox(name, description, resourceKey, target.Frame);
            messageBoxData.OverrideContentFill = true;
            // Returns true only for Yes, and the dialog defaults to No; the icon lookup requires
            // the target to be an ExplorerContainerViewModelBase.
            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(target.Frame, confirmationMessage, confirmationTitle, ((ExplorerContainerViewModelBase)target).IconResourceKey,
                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No, messageBoxData) ==
                   System.Windows.MessageBoxResult.Yes;

        }
    }
}
