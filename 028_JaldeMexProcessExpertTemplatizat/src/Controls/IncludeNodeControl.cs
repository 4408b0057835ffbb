using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.CommonDragDropServices;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    /// <summary>
    /// Node Control for Include Editor
    /// </summary>
    public class IncludeNodeControl : GraphNodeWithHeaderControl, IPortControlInOut
    {
        public IncludeNodeControl(YBaseGraph graph) : base(graph)
        {
            StyleKey = "IncludeNodeControlStyle";
        }

        /// <summary>
        /// This adds the drop into SFC operator
        /// </summary>
        protected override void OnPreviewDrop(DragEventArgs e)
        {
            // Only DragDropInformation payloads are handled and passed to the include view model;
            // other drops continue to the normal Drop handling.
            var data = (DragDropInformation)e.Data.GetData(typeof(DragDropInformation));
            if (data != null)
            {
                //Called for the Include System
                ((GraphIncludeViewModel)DataContext).OnDrop(data);
                e.Handled = true;
            }
        }
   }
}
