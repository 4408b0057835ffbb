namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    using FoundationEssentials.Commands;
    using ProjectWorkArea.Resources;

    /// <summary>
    /// Collapses the item and its children in the tree hierarchy.
    /// </summary>
    [KeyInputGestureBinding(KeyData.Subtract)]
    [CommandBinding(typeof(ProjectTreeItemViewModel), 
        CommandTriggers.UserNonIterating, 
        CommandInvokingEnvironments.TreeList, 
        "", 
        DisplayOrder = 1, 
        DisplayCategory = 1)]
    public class CollapseAllProjectItemCommand : ClientEssentials.UIFramework.Explorer.Commands.ExpandCollapseAllHierarchyItems
    {
        /// <summary>
        /// Gets a value indicating whether this instance can execute.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            bool returnValue = false;
            var projectItemViewModel = this.Target as ProjectTreeItemViewModel;

            if (projectItemViewModel != null)
            {
                // The command is offered only for expanded items that have children. Transient
                // items must also allow expand and collapse all.
                if (projectItemViewModel.Children.Count > 0)
                {
                    if (projectItemViewModel is ProjectItemViewModel)
                    {
                        returnValue = projectItemViewModel.IsExpanded;
                    }
                    else if (projectItemViewModel is TransientItemViewModel && ((TransientItemViewModel)projectItemViewModel).CanExpandCollapseAll)
                    {
                        returnValue = projectItemViewModel.IsExpanded;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
            }
            
            return returnValue;
        }

        /// <summary>
        /// Validate the visibiliy
        /// </summary>
        public override void ValidateVisibility()
        {
            // The command is hidden rather than greyed out whenever it cannot run.
            this.IsVisible = this.CanExecute();
        }
    }
}
