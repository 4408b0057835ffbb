/*
 * Static helpers for drag-drop handling. One picks the text asking the user to clear filtering
 * and/or sorting before moving a facet. The other two set a DragStatus either to reject a drop
 * with a message or to accept it as a move.
 */
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public static class DragDropHelper
    {
        /// <summary>
        /// Returns an empty string when neither flag is set. The combined case is checked first, so
        /// both flags true give the filtering-and-sorting text rather than either single one.
        /// </summary>
        public static string DragDropMessageOnMoveFacet(bool isFiltered, bool isSorted)
        {
            string message = string.Empty;
            if (isFiltered && isSorted)
            {
                message = ProjectTextResources.RemoveFilteringAndSorting;
            }
            else if (isSorted)
            {
                message = ProjectTextResources.RemoveSorting;
            }
            else if (isFiltered)
            {
                message = ProjectTextResources.RemoveFiltering;
            }

            return message;
        }

        /// <summary>
        /// Names the item Container when the source is a container view model or the containers
        /// pane, otherwise Facet. The drop is then marked invalid with no effect, and the message
        /// is flagged to be shown.
        /// </summary>
        public static void DoNotAllowToMove(DragStatus result, DragDropInformation dragDropInformation)
        {
            if (dragDropInformation.DragSource is BaseContainerViewModel || dragDropInformation.DragSource is ContainersPaneViewModel)
            {
                result.Information = string.Format(CultureInfo.CurrentCulture, "{0} cannot be dropped here.", ProjectTextResources.Container);
            }
            else
            {
                result.Information = string.Format(CultureInfo.CurrentCulture, "{0} cannot be dropped here.", ProjectTextResources.Facet);
            }

            result.Effects = DragDropEffects.None;
            result.DragDropValid = false;
            result.ShowInformation = true;
        }

        /// <summary>
        /// Only the validity and effect are set, so any Information or ShowInformation value
        /// already on the status is left as it was.
        /// </summary>
        public static void AllowToMove(DragStatus result)
        {
            result.DragDropValid = true;
            result.Effects = DragDropEffects.Move;
        }
    }
}
