/*
 * Port container with a context that holds settable left and right PortTemplatization ports.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IGraphicalMember : IPortContainer, IContextualizedObject
    {
        PortTemplatization LeftPort { get; set; }

        PortTemplatization RightPort { get; set; }
    }
}
