/*
 * Graph object that exposes its model and receives code changes as strings.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IGraphDependencyObject
    {
        object Model { get; }
        
        void OnModelCodeChanged(string code);
    }
}
