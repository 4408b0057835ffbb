using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    /// <summary>
    /// Tree Expand all
    /// </summary>
    [KeyInputGestureBinding(KeyData.Add)]
    [CommandBinding(typeof(ILazyParentViewModel), CommandTriggers.ContextMenuOpened, CommandInvokingEnvironments.Client, "", DisplayOrder = 2, DisplayCategory = 0)]
    public class TreeExpandAllCommand : StaticTargetCommand
    {
        /// <summary>
        /// Gets the command target
        /// </summary>
        private ILazyParentViewModel CommandTarget
        {
            get
            {
                return (ILazyParentViewModel)Target;
            }
        }

        /// <summary>
        /// Checks whether the particular command can be executed or not
        /// </summary>
        /// <returns>Returns 'True' if the node has children and is collapsed else 'False'</returns>
        public override bool CanExecute()
        {
            // A dummy child marks a lazy node whose children have not been loaded yet, so an
            // unloaded branch still counts as expandable.
            return (CommandTarget.HasValidChildren || CommandTarget.HasDummyChild()) && !CommandTarget.IsExpanded;
        }

        /// <summary>
        /// Validate Visibility
        /// </summary>
        public override void ValidateVisibility()        
        {
            // The menu entry is hidden rather than greyed out whenever the node cannot be
            // expanded.
            this.IsVisible = CanExecute();
        }

        /// <summary>
        /// Expands the whole hierarchy below the target node
        /// </summary>
        /// <returns>Returns a successful result</returns>
        public override Result Execute()
        {
            // The binding accepts any ILazyParentViewModel, but this cast assumes a
            // LazyFolderViewModel whose frame provides an ApplicationExplorerContext; any other
            // target throws here.
            LazyFolderViewModel folderVm = (LazyFolderViewModel)Target;
            // The busy flag is not cleared in this method; ExpandAllHierarchy is left to reset it
            // once loading finishes.
            folderVm.IsBusy = true;
            ((ApplicationExplorerContext)((IContextProvider)((LazyFolderViewModel)Target).Frame).ContextInfo).ExpandAllHierarchy(folderVm);
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// initializes the command properties
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = TextResources.ActionExpandAll;
            this.AdditionalInfo = TextResources.ActionExpandAll;
        }
    }
}
