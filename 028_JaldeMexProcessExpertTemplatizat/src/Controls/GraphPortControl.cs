/*
 * Port control for the templatization graph that filters some mouse input before the base handling
 * sees it. A double left-button release is swallowed. A single right-click on connector text is
 * swallowed while that connector's parent has connectors expanded or selected.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class GraphPortControl : GraphPortControlBase
    {
        #region properties

        /// <summary>
        /// The cast throws if the base graph is any other graph type.
        /// </summary>
        public YGraphTemplatizationControl BaseGraph
        {
            get => (YGraphTemplatizationControl)base.BaseGraph;
        }

        #endregion

        public GraphPortControl(YBaseGraph graph)
            : base(graph)
        {
        }

        #region protected

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Marking the release handled and returning keeps a double-click from reaching the
            // base handler.
            if (e.ClickCount == 2)
            {
                e.Handled = true;
                return;
            }

            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            if (e.OriginalSource is TextBlock && (e.OriginalSource as TextBlock).DataContext is GraphConnectorViewModel viewModelSource)
            {
                // The click reaches the base only when it is not a single click, or the parent has
                // no expanded connectors, no selected connector and no selected items.
                if (e.ClickCount == 1
                    && (viewModelSource.Parent.ConnectorExpandChecked
                    || viewModelSource.Parent.SelectedConnector != null
                    || viewModelSource.Parent.SelectedConnectorItems.Count > 0))
                {
                    e.Handled = true;
                    return;
                }
            }

            base.OnMouseRightButtonDown(e);
        }

        #region overridable
        public override void Clean()
        {
        }
        #endregion

        #endregion
    }
}
