using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Manager for the GUI layer: opening and closing screens and navigation between them.
    /// </summary>
    public interface IGuiManager
    {
        /// <summary>
        /// Gets the primary window of the application (the one that is closed when login completes).
        /// Can return <c>null</c> when single window is in place.
        /// </summary>
        /// <value>The primary window.</value>
        IMainViewFrame PrimaryWindow { get; }

        /// <summary>
        /// Calls for a list of workspaces which spawns application windows.
        /// </summary>
        /// <returns>list of IWorkspace's</returns>
        IEnumerable<IWorkspace> AllWorkspaces();

        /// <summary>
        /// Should be called after a call to the constructor.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Opens the page full screen; the capture and the original size are passed together with
        /// the message, and the minimal size limits the window.
        /// </summary>
        IMainViewFrameViewModel OpenMainViewFrameFullScreen(IViewFrame page, string message, ImageSource capture, Size originalSize, Size minimalSize);
        /// <summary>
        /// Opens a new main window that shows the given start page.
        /// </summary>
        IMainViewFrameViewModel OpenMainViewFrame(IViewFrame startPage);

        /// <summary>
        /// Brings given frame to foreground.
        /// </summary>
        /// <param name="frameId">The frame identifier.</param>
        void BringFrameToView(Guid frameId);

        /// <summary>
        /// Reloads all currently opened frames.
        /// For general purposes of forcing frames to reload after some system-wide logical state change.
        /// </summary>
        void ReloadAllFrames();

        /// <summary>
        /// Gets a list of all frames binded to the <paramref name="system"/>.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>a <see cref="IEnumerable&lt;IViewFrame&gt;"/> that can be empty but not null.</returns>
        IEnumerable<IViewFrame> GetFramesBySystem(string system);

        /// <summary>
        /// Shuts down the application.
        /// </summary>
        void Shutdown();

        /// <summary>
        /// Attempts to shutdown.
        /// </summary>
        /// <returns></returns>
        bool TryShutdown();

        /// <summary>
        /// Gets the owning window of a given frame, if any.
        /// </summary>
        /// <param name="frameId">frame identifier</param>
        /// <returns>window (wpf window) that owns the content of given frame, null if not found/owned.</returns>
        Window GetFrameOwnerWindow(Guid frameId);

        /// <summary>
        /// Returns the main view frame that owns the given frame, in the same way that
        /// GetFrameOwnerWindow returns its window.
        /// </summary>
        IMainViewFrame GetFrameOwnerFrame(Guid frameId);

        /// <summary>
        /// Determines whether the application has unsaved changes
        /// </summary>
        /// <returns>
        /// true if unsaved changes exist
        /// </returns>
        bool IsUnsavedChanges();

        /// <summary>
        /// Determines whether any modal dialog is opened or not
        /// </summary>
        bool IsAnyModalDialogOpened();

        /// <summary>
        /// Checks whether any notification is still in progress, alongside the open modal dialog
        /// check.
        /// </summary>
        bool IsAnyNotificationInProgress();

        /// <summary>
        /// Gets/sets the frame which is next in z-order to the one being dropped (used to override the default activation)
        /// </summary>
        IViewFrame FrameToActivateAfterDropOnAnotherWindow { get; set; }

        /// <summary>
        /// Returns the window that was active last.
        /// </summary>
        Window GetLastActiveWindow();
    }
}
