using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.Helpers.Drag;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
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
        /// A tool's name from its text identifier: the part's text of that name, else the identifier.
        /// </summary>
        public static string GetToolName(string textId)
        {
            return Strings.ResourceManager.GetString(textId, Strings.Culture) ?? textId;
        }

        /// <summary>
        /// A drag or drop that is refused, with the reason to show (none when empty).
        /// </summary>
        public static DragStatus InvalidDrag(string information = null)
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

        /// <summary>
        /// A template's identifier may not hold a "$" (names starting with it are the system's own);
        /// false with the reason when it does, true with no message otherwise.
        /// </summary>
        public static bool CanUseDollarWithTemplate(string identifier, out string message)
        {
            if (identifier != null && identifier.Contains("$"))
            {
                message = Strings.TemplateCannotContainDollar;
                return false;
            }

            message = null;
            return true;
        }

        /// <summary>
        /// Sets the value kept for the key, adding the key when it is new.
        /// </summary>
        public static void UpdateValue<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary != null && key != null)
            {
                dictionary[key] = value;
            }
        }

        /// <summary>
        /// Forgets the key and its value, if kept.
        /// </summary>
        public static void DeleteValue<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary != null && key != null)
            {
                dictionary.Remove(key);
            }
        }

        /// <summary>
        /// Whether elements included in a template are deferred automatically: the user's global
        /// setting (the settings dialog stores it), on when never set.
        /// </summary>
        public static bool GetAutoDeferredSettings()
        {
            bool value;
            var stored = new PersistenceProvider().GetValue(PersistenceType.UserPreferences, "GT_AutoDeferredSettings", "GT_AutoDeferredSettingsKey");
            return !bool.TryParse(stored, out value) || value;
        }

        /// <summary>
        /// The position of an element that has none (not placed on the graph).
        /// </summary>
        public static Position NaNPosition
        {
            get { return Position.NaN; }
        }

        /// <summary>
        /// A point of the graph as a model position.
        /// </summary>
        public static Position ToPosition(this Point point)
        {
            return new Position(point.X, point.Y);
        }

        /// <summary>
        /// The offset from the origin to the point, as a model position.
        /// </summary>
        public static Position Subtraction(Point point, Point origin)
        {
            return new Position(point.X - origin.X, point.Y - origin.Y);
        }

        /// <summary>
        /// The top left corner of the elements on the graph: the smallest X and the smallest Y of
        /// their positions (the origin when there are none).
        /// </summary>
        public static Point GetLeftCorner(IEnumerable<IGraphicalPosition> elements)
        {
            var points = elements == null ? new List<Point>() : elements.Where(e => e != null).Select(e => e.GraphicalPosition).ToList();
            return points.Count == 0 ? new Point() : new Point(points.Min(p => p.X), points.Min(p => p.Y));
        }

        /// <summary>
        /// True for a deferred element of a template (a deferred parameter, port or selection): its
        /// model is deferred to another element.
        /// </summary>
        public static bool IsDeferred(object model)
        {
            return model != null && model.GetType().GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDeferred<>));
        }
    }
}
