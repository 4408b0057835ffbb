namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;
    using System.Windows.Media;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Utilities;

    /// <summary>
    /// Contract for one tabbed view hosted in an IWorkArea. Closing and Reloading take
    /// CancellableEventArgs, so a handler can veto either step before Closed or Reloaded is raised.
    /// </summary>
    public interface IViewFrame : ICloseable, IContextProvider
    {
        /// <summary>
        /// Raised before the frame closes. A handler may cancel it, so Closed is not guaranteed to
        /// follow.
        /// </summary>
        event EventHandler<CancellableEventArgs> Closing;

        event EventHandler Closed;

        event EventHandler Disposed;

        /// <summary>
        /// Raised before a reload. As with Closing, a handler may cancel it.
        /// </summary>
        event EventHandler<CancellableEventArgs> Reloading;

        event EventHandler Reloaded;

        /// <summary>
        /// Raised when data shown in the frame is locked or unlocked through LockUnlock or
        /// LockForViewing.
        /// </summary>
        event EventHandler<LockedEventArgs> FrameLocked;

        event EventHandler Activated;

        /// <summary>
        /// Position of the frame in its owner's Frames collection.
        /// </summary>
        int Index { get; }

        ViewFrameSession FrameSession { get; }

        /// <summary>
        /// True when the close was requested with force, so handlers of Closing can skip asking for
        /// feedback.
        /// </summary>
        bool IsClosureForced { get; }

        /// <summary>
        /// Gets or Sets a value indicating whether this object is selected.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Allows this frame's tab to be dragged out of the workspace that holds it.
        /// </summary>
        bool AllowDragOutOfWorkspace { get; set; }

        bool IsLoaded { get; }

        /// <summary>
        /// Stable identity used by IWorkspace.OwnsWorkFrame to find the frame.
        /// </summary>
        Guid FrameId { get; }

        /// <summary>
        /// Gets the System of data access for queries.
        /// </summary>
        string System { get; }

        /// <summary>
        /// Gets the Domain of data access for queries.
        /// </summary>
        string Domain { get; }

        /// <summary>
        /// Gets or Sets the title to be used as the content of the view's tab item.
        /// </summary>
        string ViewTitle { get; set; }

        /// <summary>
        /// Gets or sets whether this view frame should be selected (activated).
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Gets if the view is closed.
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// Gets the Context of the view's environment and invocation event.
        /// </summary>
        ViewContext Context { get; }

        /// <summary>
        /// Gets the invocation environment of the command.
        /// </summary>
        /// <remarks>
        /// NOTE: Service Engine System and Process Plant System have different implmentation on getting available environment.
        /// </remarks>
        [Obsolete("Please use the property of ViewContent")]
        CommandInvokingEnvironments EnvironmentType { get; }

        /// <summary>
        /// The WPF control that is shown inside the tab.
        /// </summary>
        Control ViewContent { get; }

        /// <summary>
        /// Gets what has currently been hooked with the view frame.
        /// </summary>
        FrameContent Content { get; }

        /// <summary>
        /// Builds the view models for this frame's content.
        /// </summary>
        IViewModelFactory ViewModelFactory { get; }

        /// <summary>
        /// Filter applied to the frame's UI context.
        /// </summary>
        IUiContextFilter UiContextFilter { get; }

        /// <summary>
        /// Supplies the client extensions that are available to this frame.
        /// </summary>
        IExtensionManager ExtensionManager { get; }

        /// <summary>
        /// Name used inside the program, distinct from the ViewTitle the user sees.
        /// </summary>
        string InternalName { get; }

        /// <summary>
        /// Gets the DomainManager for the current session.
        /// </summary>
        IDomainObjectService DomainObjectService { get; }

        /// <summary>
        /// Identifier of the object the frame's content is rooted at.
        /// </summary>
        string RootObjectId { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether the closing animation should be
        /// disabled.
        /// </summary>
        bool IsClosable { get; set; }

        /// <summary>
        /// Gets the workarea where the frame is being hosted.
        /// </summary>
        IWorkArea Owner { get; }

        /// <summary>
        /// Gets or set the icon group object for this view frame
        /// </summary>
        string IconResourceKey { get; set; }

        /// <summary>
        /// Gets or set a signature of content displayed according to what set when the frame instance was created.
        /// </summary>
        Guid ContentSignature { get; set; }

        /// <summary>
        /// Gets the workspace object where the origin workarea is holded.
        /// </summary>
        IWorkspace RootWorkspace { get; }

        /// <summary>
        /// Gets the list of inner workspaces that this View Frame is parent of.
        /// </summary>
        IList<IWorkspace> InnerWorkspaces { get; }

        /// <summary>
        /// Gets or sets the string that represents the tooltip to be used for the frame title.
        /// </summary>
        string TitleToolTip { get; set; }

        /// <summary>
        /// Shows this view Frame on its owner work area, at tha given index.
        /// </summary>
        /// <param name="index">
        /// Desired index that the frame should assume on the Frames Collection.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        void Show(int index = Int32.MaxValue); 

        /// <summary>
        /// Try closing this view Frame.
        /// </summary>
        /// <param name="force">
        /// True to close without asking for any feedback of the content being hosted.
        /// </param>
        /// <returns></returns>
        ClosureResult Close(bool force);

        /// <summary>
        /// Reloads this View Frame.
        /// </summary>
        void Reload();

        /// <summary>
        /// Loads the data to populate the frame.
        /// </summary>
        void LoadData();

        /// <summary>
        /// Locks or unlocks data in view
        /// </summary>
        void LockUnlock(object lockContent);

        /// <summary>
        /// Creates and returns a new content sharing workspace, linked with this frame as source.
        /// </summary>
        /// <param name="contentSharingGroup">
        /// The Group identifier.
        /// </param>
        /// <param name="enableDragDropGlobalListeners">
        /// Set this to True to simplify the abstraction of DragDrop across different WorkAreas.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        IWorkspace CreateInnerWorkspace(string contentSharingGroup, bool enableDragDropGlobalListeners = false);

        /// <summary>
        /// Switches the current main-view frame to display in fullscreen mode.
        /// </summary>
        /// <param name="message">
        /// The Message.
        /// </param>
        /// <param name="capture">
        /// The Capture.
        /// </param>
        /// <param name="originalSize">
        /// The Original Size.
        /// </param>
        /// <param name="minimalSize">
        /// The Minimal Size.
        /// </param>
        /// <returns>
        /// A IMainViewFrameViewModel.
        /// </returns>
        IMainViewFrameViewModel SwitchToFullScreen(string message, ImageSource capture, System.Windows.Size originalSize, System.Windows.Size minimalSize);

        /// <summary>
        /// Hides the frame without closing it.
        /// </summary>
        void HideFrame();

        /// <summary>
        /// Makes this frame the selected one. Subscribers to Activated are notified.
        /// </summary>
        void Activate();

        /// <summary>
        /// Close the view
        /// </summary>
        ClosureResult Close();

        /// <summary>
        /// Determines if view can be closed
        /// </summary>
        /// <returns></returns>
        bool CanClose();

        /// <summary>
        /// Takes a lock on an entity for viewing. Purpose records why the lock is held.
        /// </summary>
        void LockForViewing(object entity, string purpose);

        /// <summary>
        /// Batch form of LockForViewing. Each tuple pairs an entity with its purpose.
        /// </summary>
        void LockForViewing(IEnumerable<Tuple<object, string>> entityList);

        /// <summary>
        /// Releases a lock taken by LockForViewing. Pair every lock with a release.
        /// </summary>
        void ReleaseLockAfterViewing(object entity);

        /// <summary>
        /// When true, closing the frame also forces a garbage collection.
        /// </summary>
        bool IsGcForced { get; set; }
    }
}
