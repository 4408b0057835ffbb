namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    /// <summary>
    /// A graph element the editor's delete command removes with its model.
    /// </summary>
    public interface IDeletableViewModel
    {
    }
}
