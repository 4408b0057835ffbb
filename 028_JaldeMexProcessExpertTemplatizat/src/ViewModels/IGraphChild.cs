/*
 * Graph child that exposes its yWorks GraphObject parent and its GraphBlockViewModel.
 */
using yWorks.Graph;
using yWorks.Graph.ViewModelSupport;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IGraphChild
    {
        GraphObject GraphParent { get; }
        GraphBlockViewModel GraphBlock { get; }
    }
}
