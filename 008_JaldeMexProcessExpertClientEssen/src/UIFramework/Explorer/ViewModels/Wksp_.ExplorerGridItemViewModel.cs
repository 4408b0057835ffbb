/*
 * Grid item view model that refuses renaming while any other item in the same workspace grid has
 * errors, and otherwise defers to the base rename rule. It also returns itself as its own target.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;

    public abstract class ExplorerGridItemViewModelBase : GridItemViewModelBase<IInnerContentContainerTreeItemViewModel>, IContextualHelpItem
    {
        protected ExplorerGridItemViewModelBase(object model, IInnerContentContainerTreeItemViewModel parent, IViewFrame frame)
            : base(model, parent, frame)
        {
        }

        public override Tuple<bool, bool> CanRename()
        {
            var workspace = this.ParentItemViewModel.InnerContent as Workspace;

            if (workspace != null)
            {
                var gridViewModel = workspace.FrameContentOfType<ExplorerGridFrameContentViewModelBase>();

                IEnumerable gridItems = gridViewModel.GridItems as IEnumerable;
                if (gridItems != null)
                {
                    // Items are compared with Equals so that this item's own errors do not block
                    // it, and Cast throws if the grid holds an item of any other type.
                    IEnumerable<bool> itemswithErrors = from item in gridItems.Cast<ExplorerGridItemViewModelBase>() where (!item.Equals(this)) select item.HasErrors;
                    if (itemswithErrors != null && itemswithErrors.Any(hasErrors => hasErrors))
                    {
                        return new Tuple<bool, bool>(false, true);
                    }
                }
            }

            // Reached when the parent content is not a Workspace, the grid items are not
            // enumerable, or no other item has errors.
            return base.CanRename();
        }

        public object GetTarget()
        {
            return this;
        }
    }
}
