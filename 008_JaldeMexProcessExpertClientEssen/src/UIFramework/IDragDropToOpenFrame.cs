using System;
using JaldeMex.ProcessExpert.CommonDragDropServices;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface used to open a frame as the result of a drag/drop action.
    /// </summary>
    public interface IDragDropToOpenFrame
    {
        /// <summary>
        /// Gets the drag item identifier.
        /// </summary>
        string DragItemIdentifier { get; }

        /// <summary>
        /// Gets the id of the opened frame.
        /// </summary>
        Guid OpenedFrameId { get; }

        /// <summary>
        /// Opens the frame.
        /// </summary>
        /// <param name="sender">The drag/drop information.</param>
        /// <param name="workAreaIndex">Index of the work area in which the frame should be opened.</param>
        /// <param name="groupIndex">Index of the work area group in which the frame should be opened.</param>
        void OpenFrame(DragDropInformation sender, int workAreaIndex = -1, int groupIndex = -1);

        /// <summary>
        /// Determines whether the frame can be opened.
        /// </summary>
        /// <param name="dragDropInformation">The drag/drop information.</param>
        /// <param name="workSpace">The workspace.</param>
        /// <returns>The drag status.</returns>
        DragStatus CanOpenFrame(DragDropInformation dragDropInformation, IWorkspace workSpace);
    }
}
