namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Diagnostics.CodeAnalysis;
    using ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using ProcessExpert.CommonResources.Resources;
    using ProcessExpert.FoundationEssentials.Commands;
    using ProcessExpert.FoundationEssentials.Queries;
    using ProcessExpert.VmEssentials.Info;
    using System.Windows;
    using Utilities;

    /// <summary>
    /// Contains the extension methods for Wrap parameters
    /// </summary>
    internal static class WrapParametersDelegates
    {
        /// <summary>
        /// Handles Initialized event of Wrap
        /// </summary>
        /// <param name="wrapParameters">wrap parameters</param>
        /// <param name="owner">The owner.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="containerViewModel">The wrap container view model.</param>
        public static void CreateDelegates(this WrapParameters wrapParameters, InnerContentContainerTreeItemViewModel owner, IViewFrame frame, WrapContainerViewModel containerViewModel)
        {
            // The owner's busy indicator follows the wrap's busy state.
            wrapParameters.OnBusy = b =>
            {
                // To Show and Hide the Busy Indicator while loading MultiwrapViewModel
                owner.IsBusy = b;
            };

            // wrap open ensures min width and Height.
            owner.IsDefaultMinSizeConstrained = true;
            // Set at delegate creation, before the wrap is shown, not inside AfterInitialize.
            owner.IsExplorerNodeSizeRestored = false;

            // Showing goes through the dispatcher so size updates are queued after the window is
            // shown instead of fixing the window size beforehand.
            wrapParameters.AfterInitialize = () =>
            {
                // Note:
                // Setting WindowState to something before owner view is shown will cause WPF to think we are defining
                // the window to be a certain size.When the window is subsequently shown, this size will "win", and we'll get a window that 
                // does not respect our layout rules. The below will ensure safety and to pump in the window size updates in the Dispatcher queue.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Show the frame
                    frame.Show(int.MaxValue);
                    if (wrapParameters.OnActivated != null)
                    {
                        wrapParameters.OnActivated();
                    }
                });

                // Don't auto expand if InnerContentContainer has been expanded by wrap close failure handling.
                if (!owner.IsInnerContentExpanded)
                {
                    // Expanding is skipped when close failure handling has already expanded the
                    // inner content, so it is not toggled twice.
                    owner.TryChangeInnerContent(owner.InnerWorkspace, owner.HasInnerContentToExpand);
                }

                frame.Closing += containerViewModel.OwnerClosing;
                if (wrapParameters.OnClose != null)
                {
                    // Subscribed only when OnClose is set at the time AfterInitialize runs; an
                    // OnClose assigned later is never called.
                    frame.Disposed += (a, b) =>
                    {
                        // No need to call OnClose function if wrap close is forced.
                        if (!frame.IsClosureForced)
                        {
                            wrapParameters.OnClose();
                        }
                    };
                }
               
                // The container leaves its busy state only after the frame is shown and the close
                // handlers are attached.
                containerViewModel.IsBusy = false;
                var treeViewModel = owner.Frame.Content as IExplorerTreeViewModel;
                if (treeViewModel != null)
                {
                    treeViewModel.BringIntoView(owner);
                }
            };

            wrapParameters.BeforeTerminate = () =>
            {
                WrapContainerViewModel.OnBeforeTerminate(owner,frame,containerViewModel);
            };

            // A caller-supplied OnTerminate is kept; otherwise an empty action is stored so
            // callers can invoke it without a null check.
            if (wrapParameters.OnTerminate == null)
            {
                wrapParameters.OnTerminate = () =>
                {
                };
            }
        }
    }
}
