using System;
using System.Windows;
using System.Windows.Threading;

namespace JaldeMex.ProcessExpert.Utilities.WPF
{
    /// <summary>
    /// Runs work on the UI thread: directly when already there, else through the dispatcher.
    /// </summary>
    public static class DispatchHelper
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread; when called from another thread it waits for
        /// the action unless async is set.
        /// </summary>
        public static void MarshalIfNeeded(Dispatcher dispatcher, Action action, bool async = false)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else if (async)
            {
                dispatcher.BeginInvoke(action);
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// As above; a call from another thread is queued at the given priority.
        /// </summary>
        public static void MarshalIfNeeded(Dispatcher dispatcher, Action action, bool async, DispatcherPriority priority)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else if (async)
            {
                dispatcher.BeginInvoke(priority, action);
            }
            else
            {
                dispatcher.Invoke(action, priority);
            }
        }

        /// <summary>
        /// Queues the action on the UI dispatcher at background priority, after the pending layout
        /// and input work.
        /// </summary>
        public static void DispatcherQueueBackground(Action action)
        {
            var dispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
            dispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }
    }

    /// <summary>
    /// Helpers for what the user sees: resource dictionaries from XAML, the busy cursor.
    /// </summary>
    public static class PresentationHelper
    {
        /// <summary>
        /// Loads a compiled XAML resource dictionary of the assembly; null when it can't be loaded.
        /// </summary>
        public static ResourceDictionary LoadResourceDictionaryFromXaml(System.Reflection.Assembly assembly, string path)
        {
            try
            {
                var uri = new Uri("/" + assembly.GetName().Name + ";component/" + path.TrimStart('/'), UriKind.Relative);
                return Application.LoadComponent(uri) as ResourceDictionary;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shows the wait cursor while the action runs.
        /// </summary>
        public static void ExecuteActionWithMouseBusy(Action action)
        {
            var previous = System.Windows.Input.Mouse.OverrideCursor;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try
            {
                action();
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = previous;
            }
        }
    }
}
