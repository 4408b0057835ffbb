using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface for view models that expose a graph.
    /// </summary>
    public interface IGraphViewModel
    {
        /// <summary>
        /// Gets the data binder that controls and supplies graph data to the visual representation.
        /// </summary>
        IGraphBinder GraphBinder { get; }
    }
}
