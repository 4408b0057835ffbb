using System;

namespace JaldeMex.ProcessExpert.Utilities
{
    /// <summary>
    /// An event a handler may veto (Cancel), or answer with work to run afterwards (ClosureTask).
    /// </summary>
    public class CancellableEventArgs : EventArgs
    {
        public bool Cancel { get; set; }

        public Action<CancellableEventArgs> ClosureTask { get; set; }

        /// <summary>
        /// Answers with the work that closes, run once every handler has answered.
        /// </summary>
        public void ExecuteAsyncClose(Action<CancellableEventArgs> close)
        {
            this.ClosureTask = close;
        }

        /// <summary>
        /// Why the handler cancelled, for the user.
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// An item was expanded or collapsed.
    /// </summary>
    public class ExpandedEventArgs : EventArgs
    {
        public ExpandedEventArgs()
        {
        }

        public ExpandedEventArgs(object item)
        {
            this.Item = item;
        }

        public object Item { get; private set; }

        public bool IsExpanded { get; set; }
    }

    /// <summary>
    /// A value is changing from OldValue to NewValue; a handler that rejects it sets HasError.
    /// </summary>
    public class ChangeValueEventArgs : EventArgs
    {
        public object OldValue { get; set; }

        public object NewValue { get; set; }

        public bool HasError { get; set; }
    }
}

namespace JaldeMex.ProcessExpert.Utilities
{
    /// <summary>
    /// Data shown in a frame was locked (IsLocked) or unlocked.
    /// </summary>
    public class LockedEventArgs : EventArgs
    {
        public bool IsLocked { get; set; }
    }

    /// <summary>
    /// The host window changed its state (normal, minimized, maximized).
    /// </summary>
    public class WindowStateChangedEventArgs : EventArgs
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities
{
    /// <summary>
    /// A routed event a handler may veto (Cancel).
    /// </summary>
    public class CancellableRoutedEventArgs : System.Windows.RoutedEventArgs
    {
        public CancellableRoutedEventArgs(System.Windows.RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Routed event carrying the items selected when it was raised, and the command trigger arguments.
    /// </summary>
    public class SelectedItemsEventArgs : System.Windows.RoutedEventArgs
    {
        public SelectedItemsEventArgs(System.Windows.RoutedEvent routedEvent, System.Collections.Generic.IEnumerable<object> selectedItems)
            : base(routedEvent)
        {
            this.SelectedItems = new System.Collections.Generic.List<object>(selectedItems ?? new object[0]);
        }

        public System.Collections.Generic.IList<object> SelectedItems { get; private set; }

        public System.Windows.RoutedEventArgs Args { get; set; }
    }

    /// <summary>
    /// Gives the size an element takes when nothing else decides it; zero leaves it to layout.
    /// </summary>
    public interface IDefaultSizeProvider
    {
        double Height { get; }

        double Width { get; }
    }
}
