using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.Helpers.Drag;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using Microsoft.Win32;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    /// <summary>
    /// Shared helpers of the templatization work area's view models and commands: drag and drop
    /// answers, file dialogs.
    /// </summary>
    public static partial class Helper
    {
        /// <summary>
        /// A drag or drop that is refused, with the reason to show (none when empty).
        /// </summary>
        public static DragStatus InvalidDrag(string information)
        {
            return new DragStatus { DragDropValid = false, Effects = DragDropEffects.None, Information = information, ShowInformation = !string.IsNullOrEmpty(information) };
        }

        /// <summary>
        /// A drag or drop that is allowed, with what it will do (nothing shown when empty).
        /// </summary>
        public static DragStatus ValidDrag(string information = null)
        {
            return new DragStatus { DragDropValid = true, Effects = DragDropEffects.Copy | DragDropEffects.Move, Information = information, ShowInformation = !string.IsNullOrEmpty(information) };
        }

        /// <summary>
        /// Ends the drag in progress as aborted.
        /// </summary>
        public static void CancelDrag()
        {
            DragDropService.Clean();
        }

        /// <summary>
        /// A drag of nodes that are already on the canvas is the canvas' own move (or clone): the
        /// element under it is no drop target then. Returns true with the status to use in that case,
        /// false (and no status) for any other drag.
        /// </summary>
        public static bool ManageExternalDrag(IGraphBinder binder, out DragStatus status)
        {
            var information = DragDropService.DragDropInformation;
            var data = information == null ? null : information.Data;
            if (binder != null && data != null && data.GetDataPresent(typeof(NodeDragContext)))
            {
                status = ValidDrag();
                return true;
            }

            status = null;
            return false;
        }

        /// <summary>
        /// Asks where to save a file of the given kind; the path chosen, or null when cancelled.
        /// The filter is the files' pattern ("*.sbk") or a complete dialog filter.
        /// </summary>
        public static string SaveToFileSystem(string description, string filter)
        {
            var dialog = new SaveFileDialog
            {
                Title = description,
                Filter = filter != null && filter.Contains("|") ? filter : description + "|" + filter,
                AddExtension = true,
                OverwritePrompt = true
            };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
