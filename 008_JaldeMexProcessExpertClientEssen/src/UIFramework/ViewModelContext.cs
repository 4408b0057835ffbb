/*
 * Holds a view frame, a model and a UI context as freely settable properties behind
 * IViewModelContext.
 */
using JaldeMex.ProcessExpert.CanvasFoundation;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class ViewModelContext : IViewModelContext
    {
        public IViewFrame ViewFrame { get; set; }
        public object Model { get; set; }
        public object UiContext { get; set; }
    }
}
