/*
 * Adds an Open/Close menu entry for tree items whose inner content can be expanded. Initialize and
 * ValidateVisibility read the item's state, and CanExecute gates on the context menu helper and
 * HasInnerContentToExpand. Execute does not change the item directly: it sends the requested new
 * state to the item's InnerContentExpandedCommand, which acts on it.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    [CommandBinding(typeof(IInnerContentContainerTreeItemViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.Client, DisplayOrder = 1, DisplayCategory = 1)]
    public class OpenAndCloseExplorerItem : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            // Targets rejected by the context menu helper are disabled first.
            if (!ContextMenuHelper.EnableContextMenuOption(Target))
            {
                return false; 
            }
            IInnerContentContainerTreeItemViewModel viewModel = (IInnerContentContainerTreeItemViewModel)Target;
            // Items without inner content are disabled, and ValidateVisibility also hides them.
            return viewModel.HasInnerContentToExpand;
        }

        public override Result Execute()
        {
            IInnerContentContainerTreeItemViewModel viewModel = (IInnerContentContainerTreeItemViewModel)Target;
            RelayCommand<ExpandedEventArgs> innerContentExpandedCommmand = viewModel.InnerContentExpandedCommand;
            ExpandedEventArgs expandedArgs;
            // The requested state is the opposite of the current one: collapsed content asks for
            // IsExpanded true, and expanded content asks for false.
            if (!viewModel.IsInnerContentExpanded)
            {
                expandedArgs = new ExpandedEventArgs();
                expandedArgs.IsExpanded = true;
                innerContentExpandedCommmand.Execute(expandedArgs);
            }
            else
            {
                expandedArgs = new ExpandedEventArgs();
                expandedArgs.IsExpanded = false;
                innerContentExpandedCommmand.Execute(expandedArgs);
            }
            return new Result() { IsSuccess = true };
        }

        public override void Initialize()
        {
            IInnerContentContainerTreeItemViewModel viewModel = (IInnerContentContainerTreeItemViewModel)Target;
            // The label is fixed at initialization: Close when the content is open, Open
            // otherwise.
            DisplayName = viewModel.IsInnerContentExpanded ? TextResources.ActionClose : TextResources.ActionOpen;
            AdditionalInfo = viewModel.IsInnerContentExpanded ? TextResources.ActionClose : TextResources.ActionOpen;
        }

        public override void ValidateVisibility()
        {
            IInnerContentContainerTreeItemViewModel viewModel = (IInnerContentContainerTreeItemViewModel)Target;
            IsVisible = viewModel.HasInnerContentToExpand;
        }
    }
}
