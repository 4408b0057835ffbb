using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    /// <summary>
    /// A graph member with a flow direction whose left (input) and right (output) ports follow it.
    /// </summary>
    public interface IMemberDirection : IPortContainer, IDirectionableViewModel
    {
        PortTemplatization LeftPort { get; set; }

        PortTemplatization RightPort { get; set; }
    }
}
