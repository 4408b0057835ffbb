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
        All = Before | After | Above | Below | Inside | Center | Bottom | DropOnto | IntoFolder,
        Middle = Center,
        On = DropOnto,
        Top = Above
    }

    /// <summary>
    /// One drag operation: its source, the data it carries and, while over a target, that target.
    /// </summary>
    public class DragDropInformation
    {
        public IDragSource DragSource { get; set; }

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

        /// <summary>
        /// The same position, as the template editor's drop targets name it.
        /// </summary>
        public Point RelativePointToSource => RelativePointToOriginalSource;
    }

    /// <summary>
    /// Tells what a drop at the current position would do, for display while dragging.
    /// </summary>
    public interface IFeedbackProvider
    {
        DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation);
    }
}

namespace JaldeMex.ProcessExpert.CommonDragDropServices
{
    using System.Collections.Generic;

    /// <summary>
    /// The drag in progress in this client, and the listeners told of every drag.
    /// </summary>
    public static class DragDropService
    {
        private static readonly List<IGlobalDragDropListener> Listeners = new List<IGlobalDragDropListener>();

        public static event EventHandler DragFinished;

        /// <summary>
        /// The drag in progress, or null.
        /// </summary>
        public static DragDropInformation DragDropInformation { get; private set; }

        /// <summary>
        /// What a drop at the current position would do, as last reported by the target.
        /// </summary>
        public static DragStatus CurrentStatus { get; private set; }

        public static bool IsContextMenuOpened { get; set; }

        public static bool IsContextMenuClosed { get; set; }

        public static void AddGlobalListener(IGlobalDragDropListener listener)
        {
            lock (Listeners)
            {
                if (listener != null && !Listeners.Contains(listener))
                {
                    Listeners.Add(listener);
                }
            }
        }

        public static void RemoveGlobalListener(IGlobalDragDropListener listener)
        {
            lock (Listeners)
            {
                Listeners.Remove(listener);
            }
        }

        /// <summary>
        /// A drag starts: the listeners are told.
        /// </summary>
        public static void StartDrag(DragDropInformation information)
        {
            DragDropInformation = information;
            CurrentStatus = null;
            foreach (var listener in Snapshot())
            {
                listener.OnDragStarted(information);
            }
        }

        /// <summary>
        /// The drag ended with a drop its handler took: the listeners are told, the drag is over.
        /// </summary>
        public static void DropHandled()
        {
            var information = DragDropInformation;
            if (information != null)
            {
                foreach (var listener in Snapshot())
                {
                    listener.OnDropHandled(information);
                }
            }

            Finish();
        }

        public static void UpdateDragStatusInformation(DragStatus status)
        {
            CurrentStatus = status;
        }

        /// <summary>
        /// Ends the drag in progress, if any, as aborted.
        /// </summary>
        public static void Clean()
        {
            var information = DragDropInformation;
            if (information != null)
            {
                foreach (var listener in Snapshot())
                {
                    listener.OnDragDropAborted(information);
                }
            }

            Finish();
        }

        private static void Finish()
        {
            bool wasDragging = DragDropInformation != null;
            DragDropInformation = null;
            CurrentStatus = null;
            var handler = DragFinished;
            if (wasDragging && handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }

        private static List<IGlobalDragDropListener> Snapshot()
        {
            lock (Listeners)
            {
                return new List<IGlobalDragDropListener>(Listeners);
            }
        }
    }
}
