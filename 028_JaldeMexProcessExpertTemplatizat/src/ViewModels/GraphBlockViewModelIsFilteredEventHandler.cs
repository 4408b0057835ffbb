/*
 * Delegate type of IGraphicalBlock.IsFilteredChanged, passing the block and the filter arguments.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public delegate void GraphBlockViewModelIsFilteredEventHandler(IGraphicalBlock sender, GraphBlockViewModelIsFilteredEventArgs e);
}
