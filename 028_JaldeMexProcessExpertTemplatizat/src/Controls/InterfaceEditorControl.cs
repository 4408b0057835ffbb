/*
 * WPF Control with an empty constructor and no members of its own.
 */
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class InterfaceEditorControl : Control
    {
        public InterfaceEditorControl()
        {

        }
    }
}
