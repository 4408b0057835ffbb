using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    /// <summary>
    /// Command class to expand the application instance list.
    /// </summary>
    [KeyInputGestureBinding(KeyData.Enter)]
    [CommandBinding(
        typeof(AssetWorkSpaceRootViewModel),
        CommandTriggers.KeyGesture | CommandTriggers.ContextMenu | CommandTriggers.DoubleClick,
        CommandInvokingEnvironments.LinkEditor,
        DisplayOrder = 1)]
    public class ExpandCollapseWorkspaces : StaticTargetCommand
    {
        /// <summary>
        /// This is null whenever the target is not a workspace root view model.
        /// </summary>
        private AssetWorkSpaceRootViewModel CommandTarget
        {
            get { return this.Target as AssetWorkSpaceRootViewModel; }
        }

        /// <summary>
        /// in this method we decide if this command is enabled or not.
        /// </summary>
        /// <returns>Returns the boolean value.</returns>
        public override bool CanExecute()
        {
            // This dereferences CommandTarget without a null check. The binding attribute limits
            // targets to AssetWorkSpaceRootViewModel, so that type must always be the target.
            return CommandTarget.HasValidChildren();
        }
        /// <summary>
        /// Method to execute the command.
        /// </summary>
        /// <returns>returns the result of the command.</returns>
        public override Result Execute()
        {
            // Each run toggles IsExpanded, so the same Enter key, double-click or menu entry both
            // expands and collapses.
            if (CommandTarget != null)
            {
                if (!CommandTarget.IsExpanded)
                {
                    CommandTarget.IsExpanded = true;
                }
                else
                {
                    CommandTarget.IsExpanded = false;
                }
            }

            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// to initialize the command.
        /// </summary>
        public override void Initialize()
        {
            // The label is fixed at initialization from the current state. When collapsed it reads
            // as expand, and when expanded as collapse.
            DisplayName = this.CommandTarget.IsExpanded ? TextResources.LabelCollapse : TextResources.LabelExpand;
            this.AdditionalInfo = this.CommandTarget.IsExpanded ? TextResources.LabelCollapse : TextResources.LabelExpand;
        }
    }
}
