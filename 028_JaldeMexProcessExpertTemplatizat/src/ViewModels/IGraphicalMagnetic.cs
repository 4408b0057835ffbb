/*
 * Bindable magnetic object exposing a position, an availability flag, a MagneticAlignment
 * direction, a context and its model.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IGraphicalMagnetic : IBindableObject
    {
        Position Position { get; }
        bool IsMagneticAvailable { get; }
        MagneticAlignment MagneticDirection { get; }
        /// <summary>
        /// Context here is a BaseTemplateEditorContext, not the TemplatizationContext that
        /// IContextualizedObject exposes.
        /// </summary>
        BaseTemplateEditorContext Context { get; }
        object Model { get; }
    }
}
