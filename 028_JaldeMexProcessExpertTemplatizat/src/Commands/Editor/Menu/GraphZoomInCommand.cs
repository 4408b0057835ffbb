/*
 * Zooms the graph in by one mouse-wheel step. It is bound to the plus key on the template editor
 * view model and to a main-menu button.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    using Resource = Resources.Base;
    using TextResource = CommonResources.Resources.TextResources;
    using FoundationEssentials.Commands;
    using ViewModels;
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyInput, CommandInvokingEnvironments.Template)]
    [CommandBinding(typeof(Controls.YGraphTemplatizationControl), CommandTriggers.ButtonClick, CommandInvokingEnvironments.Template, "Tws.$MainMenu", DisplayCategory = 30, DisplayOrder = 22)]
    [KeyInputGestureBinding(KeyData.OemPlus)]
    public class GraphZoomInCommand : GraphBarCommand
    {
        public override void Initialize()
        {
            this.IconResourceKey = "IxZoomIn";
            this.DisplayName = this.AdditionalInfo = TextResource.ZoomIn;
        }

        protected override void Handle()
        {
            // Multiplies the zoom by the factor; with a factor of 1.25, a zoom of 1 becomes 1.25.
            // GraphZoomOutCommand divides by the same factor.
            Graph.Zoom = Graph.Zoom * Graph.MouseWheelZoomFactor;
        }
    }
}
