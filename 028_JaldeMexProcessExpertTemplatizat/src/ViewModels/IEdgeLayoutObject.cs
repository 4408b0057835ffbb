/*
 * Returns the yWorks PortSide for the source end and for the destination end.
 */
using yWorks.Layout;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IEdgeLayoutObject
    {
        PortSide GetSourceSide();
        PortSide GetDestinationSide();
    }
}
