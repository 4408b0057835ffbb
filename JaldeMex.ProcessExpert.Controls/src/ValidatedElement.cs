using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.Controls
{
    /// <summary>
    /// A cell's content that shows the validation state of the item it is bound to through its
    /// style.
    /// </summary>
    public class ValidatedElement : ContentControl
    {
    }
}
