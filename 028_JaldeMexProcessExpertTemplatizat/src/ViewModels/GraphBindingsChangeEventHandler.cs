/*
 * Event delegate with an IBindableObject sender and GraphBlockViewModelIsFilteredEventArgs.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public delegate void GraphBindingsChangeEventHandler(IBindableObject sender, GraphBlockViewModelIsFilteredEventArgs e);
}
