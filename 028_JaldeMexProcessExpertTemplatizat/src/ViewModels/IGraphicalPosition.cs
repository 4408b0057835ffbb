/*
 * Pairs a settable WPF Point GraphicalPosition with a read-only Templatization Position, plus a
 * method to update the graphical position.
 */
using System.Windows;
using JaldeMex.ProcessExpert.Templatization;
using yWorks.Graph;
using yWorks.Graph.ViewModelSupport;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IGraphicalPosition
    {
        Point GraphicalPosition { get; set; }
        Position Position { get; }
        void UpdateGraphicalPosition();
    }
}
