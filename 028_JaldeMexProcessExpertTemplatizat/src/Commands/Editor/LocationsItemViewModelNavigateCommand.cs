/*
 * Navigates to the Reference behind a locations explorer item, from the context menu or by
 * double-click, through the context's Navigate.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// Double-click over a location should navigate to it.
    /// </summary>
    [CommandBinding(typeof(LocationsExplorerItemViewModel), CommandTriggers.ContextMenu | CommandTriggers.DoubleClick, CommandInvokingEnvironments.Editor, "", DisplayCategory = 75, DisplayOrder = 15)]
    public class LocationsItemViewModelNavigateCommand : EditorCommand
    {
        /// <summary>
        /// Initialize method.
        /// </summary>
        public override void Initialize()
        {
            // The context menu text for this command.
            this.DisplayName = Strings.LxOpenReferenceContainer;
        }

        /// <summary>
        /// Handle method.
        /// </summary>
        protected override void Handle()
        {
            // The as-cast turns a model that is not a Reference into null, and that null is still
            // passed to Navigate.
            var model = ((IViewModel)this.Target).Model as Reference;
            this.Context.Navigate(model);
        }
    }
}
