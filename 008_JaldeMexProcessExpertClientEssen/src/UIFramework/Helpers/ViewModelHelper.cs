namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Utilities.WPF;

    /// <summary>
    /// Helper class to rename child items.
    /// </summary>
    public static class ViewModelHelper
    {
        /// <summary>
        /// Renames the child item.
        /// </summary>
        /// <param name="children">The children.</param>
        /// <param name="childToRename">The child to rename.</param>
        public static void RenameChildItem(INotifyCollectionChanged children, Entity childToRename)
        {
            IRenamable itemViewModel = null;
            // Children are walked dynamically, so every item must expose a Model property castable
            // to Entity, or the cast throws at run time.
            foreach (dynamic child in (IEnumerable)children)
            {
                if (((Entity)child.Model).Key == childToRename.Key)
                {
                    itemViewModel = child as IRenamable;
                    break;
                }
            }

            // When the matching view model is already present, renaming is queued at background
            // priority so it starts after pending UI work; otherwise the next added item is
            // awaited.
            if (itemViewModel != null)
            {
                DispatchHelper.DispatcherQueueBackground(itemViewModel.RenameItem);
            }
            else
            {
                // Subscribe to event
                NotifyCollectionChangedEventHandler handler = null;
                // The handler removes itself after the first change that carries new items, so it
                // fires for one addition only.
                handler = (sender, args) =>
                {
                    // Changes without new items, such as removals or resets, leave the handler
                    // subscribed for the next change.
                    if (args.NewItems == null)
                    {
                        return;
                    }

                    // Get the added createdChild
                    itemViewModel = args.NewItems.OfType<IRenamable>().FirstOrDefault();

                    // The handler is detached even when none of the added items is IRenamable, so
                    // no later item is renamed.
                    if (itemViewModel != null)
                    {
                        DispatchHelper.DispatcherQueueBackground(itemViewModel.RenameItem);
                    }

                    // Unsubscribe
                    children.CollectionChanged -= handler;
                };

                children.CollectionChanged += handler;
            }
        }

        /// <summary>
        /// Renames the result child item.
        /// </summary>
        /// <param name="createdCommandResult">The created command result.</param>
        /// <param name="children">The grid items.</param>
        public static void RenameCreatedChildItem(Result createdCommandResult, INotifyCollectionChanged children)
        {
            // The Result is read dynamically, so the concrete result type must expose a Result
            // property holding an Entity.
            var createdGridItem = ((dynamic)createdCommandResult).Result;
            RenameChildItem(children, createdGridItem);
        }

        /// <summary>
        /// Renames the frame content grid item.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="gridItems">The grid items.</param>
        public static void RenameFrameContentGridItem(Result result, IViewFrame owner, INotifyCollectionChanged gridItems)
        {
            // Before the owner frame is loaded its grid items may not exist yet, so the rename
            // waits for the frame content to finish loading.
            if (owner.IsLoaded)
            {
                RenameCreatedChildItem(result, gridItems);
            }
            else
            {
                // Handler needs to be removed after invocation
                EventHandler handler = null;

                // The handler detaches itself on the first LoadDataFinished, so reloading the
                // content does not rename the item again.
                handler = (sender, args) =>
                {
                    RenameCreatedChildItem(result, gridItems);
                    owner.Content.LoadDataFinished -= handler;
                };


                owner.Content.LoadDataFinished += handler;
            }
        }

        /// <summary>
        /// This method is used to check context menu is opened or viewmodel is busy.
        /// </summary>
        /// <param name="viewModel">View Model</param>
        /// <returns>true if viewModel is busy or context menu is opened</returns>
        public static bool IsContextMenuShown(object viewModel)
        {
            var result = false;
            var item = viewModel as IEnableContextMenu;

            // A busy view model counts as showing a context menu; a disabled context menu also
            // forces true regardless of busy state.
            if (viewModel != null && viewModel is IIsBusy)
            {
                result = (viewModel as IIsBusy).IsBusy;
            }

            if (item != null && item.EnableContextMenu == false)
            {
                result = true;
            }

            return result;
        }

    }
}
