namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    /// <summary>
    /// A graph element whose bindings can be optimized by the editor's command.
    /// </summary>
    public interface IOptimizedBindingElement
    {
        bool CanOptimizeBindings();
    }
}
