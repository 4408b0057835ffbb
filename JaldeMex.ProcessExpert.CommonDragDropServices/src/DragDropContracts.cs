// Drag and drop between the client's views: what is dragged, from where, onto what, and whether
// the drop is allowed.
using System;
using System.Windows;

namespace JaldeMex.ProcessExpert.CommonDragDropServices
{
    /// <summary>
    /// Where, relative to the target, a dragged item would land.
    /// </summary>
    [Flags]
    public enum DragDropPosition
    {
        None = 0,
        Before = 1,
        After = 2,
        Above = 4,
        Below = 8,
        Inside = 16,
        Center = 32,
        Bottom = 64,
        DropOnto = 128,
        IntoFolder = 256,
        All = Before | After | Above | Below | Inside | Center | Bottom | DropOnto | IntoFolder
    }

    /// <summary>
    /// One drag operation: its source, the data it carries and, while over a target, that target.
    /// </summary>
    public class DragDropInformation
    {
        public object DragSource { get; set; }

        public IDragHandler DragHandler { get; set; }

        public object DropTarget { get; set; }

        public IDropHandler DropHandler { get; set; }

        public IDataObject Data { get; set; }

        public DragDropPosition CurrentDropPosition { get; set; }
    }

    /// <summary>
    /// Whether a drag or drop is allowed, with the effect and the information to show.
    /// </summary>
    public class DragStatus
    {
        public bool DragDropValid { get; set; }

        public DragDropEffects Effects { get; set; }

        public DragDropPosition DropPosition { get; set; }

        public object Data { get; set; }

        public string Information { get; set; }

        public bool ShowInformation { get; set; }
    }

    /// <summary>
    /// Gives the data of a drag that starts on it.
    /// </summary>
    public interface IDragSource
    {
        IDataObject GetData(DragDropInformation dragDropInformation);
    }

    /// <summary>
    /// Decides whether a drag may start.
    /// </summary>
    public interface IDragHandler
    {
        DragStatus CanDrag(DragDropInformation dragDropInformation);
    }

    /// <summary>
    /// An element items can be dropped on.
    /// </summary>
    public interface IDropTarget
    {
    }

    /// <summary>
    /// Decides on and carries out drops.
    /// </summary>
    public interface IDropHandler
    {
        DragStatus CanDrop(DragDropInformation dragDropInformation);

        void OnDrop(DragDropInformation dragDropInformation);
    }

    /// <summary>
    /// Told of every drag operation, wherever it happens.
    /// </summary>
    public interface IGlobalDragDropListener
    {
        void OnDragStarted(DragDropInformation dragDropInformation);

        void OnDropHandled(DragDropInformation dragDropInformation);

        void OnDragDropAborted(DragDropInformation dragDropInformation);
    }
}

namespace JaldeMex.ProcessExpert.CommonDragDropServices
{
    /// <summary>
    /// Feedback asked of the element under the mouse while dragging.
    /// </summary>
    public class FeedbackEventArgs : EventArgs
    {
        /// <summary>
        /// The mouse position relative to the element the drag is over.
        /// </summary>
        public Point RelativePointToOriginalSource { get; set; }
    }

    /// <summary>
    /// Tells what a drop at the current position would do, for display while dragging.
    /// </summary>
    public interface IFeedbackProvider
    {
        DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation);
    }
}
