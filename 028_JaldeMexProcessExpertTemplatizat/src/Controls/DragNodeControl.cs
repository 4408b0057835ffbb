/*
 * Plain WPF control subtype with no members beyond an empty constructor.
 */
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class DragNodeControl : Control
    {
        public DragNodeControl()
        {
        }
    }
}
