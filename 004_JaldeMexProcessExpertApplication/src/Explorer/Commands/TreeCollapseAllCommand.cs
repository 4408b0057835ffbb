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
    /// Tree Collapse all
    /// </summary>
    [CommandBinding(typeof(ILazyParentViewModel), CommandTriggers.ContextMenuOpened, CommandInvokingEnvironments.Client, "", DisplayOrder= 3, DisplayCategory = 0)]
    [KeyInputGestureBinding(KeyData.Subtract)]
    public class TreeCollapseAllCommand : StaticTargetCommand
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
        /// <returns>Returns 'True' if the node has children and is expanded else 'False'</returns>
        public override bool CanExecute()
        {
            // Mirrors expand-all: shown only for an expanded node that has real or not-yet-loaded
            // children.
            return (CommandTarget.HasValidChildren || CommandTarget.HasDummyChild()) && CommandTarget.IsExpanded;
        }

        /// <summary>
        /// Validate Visibility
        /// </summary>
        public override void ValidateVisibility()
        {
            // Expand-all and collapse-all depend on IsExpanded in opposite ways, so only one of
            // them is visible at a time.
            this.IsVisible = CanExecute();
        }



        /// <summary>
        /// Collapses the whole hierarchy below the target node
        /// </summary>
        /// <returns>Returns a successful result</returns>
        public override Result Execute()
        {
            // Assumes a LazyFolderViewModel in an application explorer frame, like expand-all, but
            // sets no busy flag.
            LazyFolderViewModel folderVm = (LazyFolderViewModel)Target;
            ((ApplicationExplorerContext)((IContextProvider)((LazyFolderViewModel)Target).Frame).ContextInfo).CollapseAllHierarchy(folderVm);
            return new Result() { IsSuccess = true };
        }
        
        /// <summary>
        /// initializes the command properties
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = TextResources.ActionCollapseAll;
            this.AdditionalInfo = TextResources.ActionCollapseAll;
        }
    }
}
