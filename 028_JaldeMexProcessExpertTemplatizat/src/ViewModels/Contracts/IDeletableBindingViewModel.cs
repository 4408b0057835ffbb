namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    /// <summary>
    /// A binding (or group of bindings) of the graph the editor's delete command removes.
    /// </summary>
    public interface IDeletableBindingViewModel
    {
    }
}
