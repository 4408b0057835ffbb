/*
 * Toggles a lazily loaded explorer folder between expanded and collapsed, on click or with F8.
 * Expanding goes through the frame's ApplicationExplorerContext, while collapsing only clears
 * IsExpanded. Initialize sets the menu label and extra info to Collapse or Expand from the
 * target's current state.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(ILazyParentViewModel), CommandTriggers.Clicked, CommandInvokingEnvironments.WindowsApplication, "", DisplayOrder = 1, DisplayCategory = 0)]
    [KeyInputGestureBinding(KeyData.F8)]
    public class ExpandCollapseFolder : StaticTargetCommand
    {
        private ILazyParentViewModel CommandTarget
        {
            get
            {
                return (ILazyParentViewModel)Target;
            }
        }

        public override bool CanExecute()
        {
            // A dummy child stands for children that have not been loaded yet, so a folder whose
            // real children are unknown can still be expanded.
            return CommandTarget.HasValidChildren || CommandTarget.HasDummyChild();
        }

        /// <summary>
        /// This Execute is overridden to resolve the explorer model type explicitly.
        /// </summary>
        public override Result Execute()
        {
            // The binding is declared for ILazyParentViewModel, but Execute casts to
            // LazyFolderViewModel and reads its frame context as ApplicationExplorerContext, so
            // only targets of those types can run it.
            var folder = ((LazyFolderViewModel)Target);
            ApplicationExplorerContext explorerContext =
                (ApplicationExplorerContext)((LazyFolderViewModel)Target).Frame.ContextInfo;

            if (!folder.IsExpanded)
            {
                // Expansion is handed to the explorer context rather than just setting the flag,
                // so the context handles the folder's lazy children.
                explorerContext.ExpandFolder(folder);
            }
            else
            {
                folder.IsExpanded = false;
            }

            return new Result { IsSuccess = true }; 
        }


        public override void Initialize()
        {
            // The label is fixed at Initialize time, so an expanded folder shows Collapse and a
            // collapsed one shows Expand.
            DisplayName = CommandTarget.IsExpanded
                              ? TextResources.LabelCollapse
                              : TextResources.LabelExpand;
            AdditionalInfo = CommandTarget.IsExpanded
                                 ? TextResources.LabelCollapse
                                 : TextResources.LabelExpand;
        }
    }
}
