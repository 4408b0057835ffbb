/*
 * Renames the targeted graph element from the context menu or F2. Both the availability check and
 * the rename itself are handed to the element's view model.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// The graph element rename command.
    /// </summary>
    [CommandBinding(typeof(GraphElementViewModel), CommandTriggers.ContextMenu | CommandTriggers.ShortCut, CommandInvokingEnvironments.Editor, DisplayCategory = 90, DisplayOrder = 70)]
    [KeyInputGestureBinding(ModifierKeys.None, KeyData.F2)]
    public class GraphRenameElementCommand : EditorMultiCommand
    {
        /// <inheritdoc />
        public override void Initialize()
        {
            this.IsEditCommand = true;
            // For input values the menu text reads Edit instead of Rename, but Handle still calls
            // the same Rename.
            this.DisplayName = this.Target is GraphInputValueViewModel ? Strings.Edit : TextResources.ActionRename;
            this.IconResourceKey = "IxRename";
        }

        /// <inheritdoc />
        protected override bool IsVisibleCommand()
        {
            // The command is shown for every bound element, and whether it can run is decided only
            // by CanRename.
            return true;
        }

        /// <inheritdoc />
        protected override bool CanExecuteEditorCommand()
        {
            // The cast relies on the binding, which attaches this command only to
            // GraphElementViewModel targets.
            return ((GraphElementViewModel)this.Target).CanRename();
        }

        /// <inheritdoc />
        protected override void Handle()
        {
            ((GraphElementViewModel)this.Target).Rename();
        }
    }
}
