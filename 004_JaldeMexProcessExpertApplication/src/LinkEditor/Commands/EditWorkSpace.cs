using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.AssetsLink;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    /// <summary>
    /// Command class to edit the AssetWorkspace
    /// </summary>
    [KeyInputGestureBinding(KeyData.Enter)]
    [CommandBinding(typeof(AssetWorkSpaceViewmodel), CommandTriggers.KeyGesture | CommandTriggers.ContextMenu | CommandTriggers.DoubleClick, CommandInvokingEnvironments.WorkArea, DisplayOrder = 31)]
    public class EditWorkSpace : StaticTargetCommand
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>The result.</returns>
        public override Result Execute()
        {
            (this.Target as ILinkEditorViewModel)?.OpenLinkEditor();
            // Returns a plain Result. When the target is not an ILinkEditorViewModel, nothing is
            // opened.
            return new Result();
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// true if this instance can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            // Enables the command for every asset workspace view model. Execute still needs the
            // ILinkEditorViewModel cast to succeed before anything opens.
            return this.Target is AssetWorkSpaceViewmodel;
        }

        /// <summary>
        /// Method called for initializing the command.
        /// </summary>
        public override void Initialize()
        {
            base.DisplayName = "Edit Workspace";
        }
    }
}
