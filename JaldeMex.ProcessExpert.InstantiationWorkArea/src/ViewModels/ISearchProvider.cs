namespace JaldeMex.ProcessExpert.InstantiationWorkArea.ViewModels
{
    /// <summary>
    /// A view model that searches an explorer and holds the results.
    /// </summary>
    public interface ISearchProvider
    {
    }
}
