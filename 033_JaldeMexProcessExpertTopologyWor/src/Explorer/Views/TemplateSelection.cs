using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Views
{
    /// <summary>
    /// Dialog in which the user picks the templates of a template selection request; its data
    /// context (TemplateSelectionViewModel) holds the items and the selections.
    /// </summary>
    public class TemplateSelection : BaseModalDialog
    {
    }
}
