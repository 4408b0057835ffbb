/*
 * Marks every mouse down, move and up event as handled without calling the base handlers, so these
 * events stop here instead of bubbling to ancestor elements.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Themes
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
