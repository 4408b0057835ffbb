namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A graph element a binding can end at; the editor's binding commands are bound to it.
    /// </summary>
    public interface IGraphBindingDestinationProvider
    {
    }
}
