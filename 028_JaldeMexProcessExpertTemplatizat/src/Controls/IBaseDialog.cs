/*
 * Dialog contract with an editable title and icon element, a read-only command header and a list
 * of associated target objects.
 */
using System.Collections.Generic;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public interface IBaseDialog
    {
        string Title { get; set; }
        string CommandHeader { get; }
        IList<object> AssociatedTargets { get; }
        UIElement IconPath { get; set; }
    }
}
