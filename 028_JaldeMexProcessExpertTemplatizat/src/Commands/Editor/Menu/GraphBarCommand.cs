/*
 * Base for the commands that act on the graph control, such as view switching, zooming and
 * snapping. Its Graph property resolves that control from the command target.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using Resource = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using TextResource = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    public abstract class GraphBarCommand : EditorMultiCommand
    {

        /// <summary>
        /// The target may be the control itself or a BaseTemplateEditorViewModel. From the view
        /// model, the control is reached through Graph.Binder, cast to YDefaultGraphBinder, and its
        /// BaseGraph. Any other target type makes a cast throw InvalidCastException.
        /// </summary>
        protected YGraphTemplatizationControl Graph
        {
            get
            {
                if (!(this.Target is YGraphTemplatizationControl))
                {
                    return (YGraphTemplatizationControl)((YDefaultGraphBinder)((BaseTemplateEditorViewModel)this.Target).Graph.Binder).BaseGraph;
                }
                else
                {
                    return (YGraphTemplatizationControl)this.Target;
                }
            }
        }
    }
}
