namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;

    /// <summary>
    /// <para>Provides a 'host' mechanism to facilitate the navigation between several nested work areas and views.</para>.
    /// <para>
    ///     Each workspace contains the necessary hierarchy mechanism to store multiple instances of tab control so called 
    ///     <see cref="IWorkArea"/> that by themselves will contain its <see cref="System.Collections.Generic.IList{T}"/> internal list 
    ///     of <see cref="IViewFrame"/> providing a host mechanism for multiple views.
    /// </para>
    /// <para>
    ///     Workspaces are also responsible for handling drag and drop events between the workareas of its hierarchy as a centralized
    ///     mechanism to provide that, it also provides methods to facilitate content lookup and searches.
    /// </para>
    /// <para>
    ///     A tree like structure can be built from here, where several <see cref="IWorkspace"/> can be chained as child nodes that 
    ///     instruct its parent to data.
    /// </para>
    /// </summary>
    public interface IWorkspace
    {
        /// <summary>
        /// Raised once the workspace has closed. Check IsClosing to avoid re-entering close logic.
        /// </summary>
        event EventHandler Closed;

        /// <summary>
        /// Gets an <see cref="System.Collections.Generic.IList{IViewFrame}"/> for all frames across all workareas in this workspace.
        /// </summary>
        IEnumerable<IViewFrame> AllFrames { get; }

        /// <summary>
        /// Gets the content sharing group.
        /// </summary>
        string ContentSharingGroup { get; }

        /// <summary>
        /// The first work area in the hierarchy, or null when there is none.
        /// </summary>
        IWorkArea FirstOrDefaultWorkArea { get; }

        /// <summary>
        /// Gets the collection of work area groups.
        /// </summary>
        ReadOnlyObservableCollection<IWorkAreaGroup> WorkAreaGroups { get; }

        /// <summary>
        /// Flag indicating if drag drop notifications and events are projected from this hierarchy of child workareas 
        /// their root parent work area and the determines the allowable drag drop rules.
        /// </summary>
        /// <remarks>
        /// When set to True and living in Content Sharing Scenario the perspective of drag drop is influenced
        /// by the <see cref="IWorkspace.ContentSharingGroup"/> so that you can do extended inner outer frame drag drop.
        /// When set to False at this level, the application behaves more like the standard Visual Studio IDE so that you can only 
        /// within the same workarea.
        /// </remarks>
        bool EnableDragDropGlobalListeners { get; set; }

        /// <summary>
        /// Gets a value indicating if this parent view frame has been closed.
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// Gets the parent view frame that hosts this hierarchy of workspaces and work areas.
        /// </summary>
        IViewFrame Owner { get; }

        /// <summary>
        /// When a closing event and logic is implemented inside a work area it can use the indication to prevent and intercept
        /// such an event to avoid recursions.
        /// </summary>
        bool IsClosing { get; set; }

        /// <summary>
        /// Initial size used when the workspace is first laid out.
        /// </summary>
        double InitialWidth { get; set; }
 
        double InitialHeight { get; set; }       

        /// <summary>
        /// Opens a frame in a work area of this workspace.
        /// </summary>
        IViewFrame OpenFrame(FrameCreationParameters parameters);
        
        /// <summary>
        /// Determines whether an internal view is currently hold on this workspace hierarchy.
        /// </summary>
        /// <param name="condition">
        /// The condition representing the properties of the view to evaluate and decide.
        /// </param>
        /// <returns>
        /// True if the view was found on the workspace. False if otherwise.
        /// </returns>
        bool IsOpen(Func<IViewFrame, bool> condition);

        /// <summary>
        /// Determines if there is a child workarea inside this workspace hierarchy tagged accordingly.
        /// </summary>
        /// <param name="workAreaTag">
        /// The string representing the area tag.
        /// </param>
        /// <returns>
        /// True if the containing work area was found. False otherwise.
        /// </returns>
        bool HasWorkArea(string workAreaTag);
        
        /// <summary>
        /// Gets the first or default work area for this workspace.
        /// </summary>
        /// <param name="areaTag">
        /// The tag associated with target work area.
        /// </param>
        /// <param name="groupIndex">
        /// The group index as the grid row, so that it doest not depend on the name being corretly set.
        /// </param>
        IWorkArea GetFirstOrDefaultWorkAreaByTag(string areaTag, int groupIndex);

        /// <summary>
        /// Looks the group up by name instead of by row index. The other overload avoids depending
        /// on the name being set correctly.
        /// </summary>
        IWorkArea GetFirstOrDefaultWorkAreaByTag(string areaTag, string groupName);

        /// <summary>
        /// Attemps to close all frames of all work areas of this workspace while hooked to the parent view frame.
        /// When the user triggers the close action out of this view frame level, the parent view frame calculates
        /// the condition and sends a notification about it here. We do the stuff and communicate our result back to 
        /// the parent view frame.
        /// </summary>
        /// <returns>
        /// The outcome from the closure attempt.
        /// </returns>
        ClosureResult TryClose();

        /// <summary>
        /// Gets a value indicating if the frame with the id was contained within this workspace.
        /// </summary>
        /// <param name="frameId">
        /// The frame id.
        /// </param>
        /// <returns>
        /// True if it was found. False otherwise.
        /// </returns>
        bool OwnsWorkFrame(Guid frameId);

        /// <summary>
        /// Create a new work area given the previously selected one.
        /// </summary>
        /// <param name="insertAt">The index.</param>
        /// <param name="groupIndex">Index of the grouop. Can be used to locate the right group or to insert it after the one specified.</param>
        /// <returns>
        /// The <see cref="IWorkArea"/> just created.
        /// </returns>
        IWorkArea CreateNewWorkArea(int insertAt, int groupIndex);
    }
}
