/*
 * A control base that marks every mouse down, move and up event as handled without calling the
 * base handlers, so those events stop bubbling past it.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class MouseHandledControl : Control
    {
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
