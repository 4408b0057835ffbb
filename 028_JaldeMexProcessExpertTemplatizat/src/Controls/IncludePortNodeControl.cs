/*
 * Header node control that accepts drops. When the dragged data contains a DragDropInformation, it
 * hands that object to the GraphIncludedPortViewModel set as DataContext and marks the drop
 * handled.
 */
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    /// <summary>
    /// Port used in FDT, dedicated for include graphs
    /// </summary>
    public class IncludePortNodeControl : GraphNodeWithHeaderControl, IPortControlInOut
    {
        public IncludePortNodeControl(YBaseGraph graph)
            : base(graph)
        {
            StyleKey = "IncludePortNodeControlStyle";
        }

        protected override void OnPreviewDrop(DragEventArgs e)
        {
            var dropData = (DragDropInformation)e.Data.GetData(typeof(DragDropInformation));
            // Drops without DragDropInformation are left unhandled for other handlers. Otherwise
            // the DataContext must be a GraphIncludedPortViewModel for the cast to succeed.
            if (dropData != null)
            {
                ((GraphIncludedPortViewModel)DataContext).OnDrop(dropData);
                e.Handled = true;
            }
        }
    }

}
