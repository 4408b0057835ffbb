using System;
using System.Windows;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Service representing general application window containing any application content/tabs/workspaces.
    /// </summary>
    public interface IMainViewFrame
    {
        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        IMainViewFrameViewModel ViewModel { get; }

        /// <summary>
        /// Gets the window.
        /// </summary>
        /// <value>The window.</value>
        Window Window { get; }

        /// <summary>
        /// Toggles full screen mode for the window.
        /// </summary>
        bool IsFullScreen { get; set; }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();

        /// <summary>
        /// Returns true when the frame with this id is hosted in this window.
        /// </summary>
        bool OwnsFrame(Guid frameId);

        /// <summary>
        /// Initializes the specified view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        void Initialize(IMainViewFrameViewModel viewModel);

        /// <summary>
        /// Brings this window to the front and activates it.
        /// </summary>
        void ActivateThis();

        /// <summary>
        /// Updates workspace visibility to match the current state.
        /// </summary>
        void SetWorkspaceVisibility();
    }
}
