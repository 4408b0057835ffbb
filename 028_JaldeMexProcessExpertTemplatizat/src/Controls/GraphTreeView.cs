using System.Windows.Input;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    /// <summary>
    /// Tree view that suppresses selection by left-button release and right-button press.
    /// </summary>
    public class GraphTreeView : TreeView
    {
      protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
      {
        //Remove default behaviour of Left click new selection
        e.Handled = true;
      }

      protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
      {
        //Remove default behaviour of right click new selection
        e.Handled = true;
      }
    }
}
