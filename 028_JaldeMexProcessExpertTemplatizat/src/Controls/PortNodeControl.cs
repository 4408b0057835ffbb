/*
 * Header node control that sets StyleKey to PortNodeControlStyle and marks every DragOver event as
 * handled.
 */
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    /// <summary>
    /// Port used in FDT
    /// </summary>
    public class PortNodeControl : GraphNodeWithHeaderControl, IPortControlInOut
    {
        public PortNodeControl(YBaseGraph graph)
            : base(graph)
        {
            StyleKey = "PortNodeControlStyle";
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // Setting Handled without calling the base stops drag-over handling at this control.
            e.Handled = true;
        }
    }
}
