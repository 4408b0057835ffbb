/*
 * Binding with read-only source and destination objects, plus a settable IPortContainer view model
 * for each end.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IGraphBinding
    {
        object Source { get; }
        IPortContainer SourceViewModel { get; set; }
        object Destination { get; }
        IPortContainer DestinationViewModel { get; set; }
    }
}
