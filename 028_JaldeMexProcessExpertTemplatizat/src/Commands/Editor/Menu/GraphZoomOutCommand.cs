/*
 * Zooms the graph out by one mouse-wheel step. It is bound to the minus key and to a main-menu
 * button placed just before zoom-in.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    using Resource = Resources.Base;
    using TextResource = CommonResources.Resources.TextResources;
    using FoundationEssentials.Commands;
    using ViewModels;
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyInput, CommandInvokingEnvironments.Template)]
    [CommandBinding(typeof(Controls.YGraphTemplatizationControl), CommandTriggers.ButtonClick, CommandInvokingEnvironments.Template, "Tws.$MainMenu", DisplayCategory = 30, DisplayOrder = 21)]
    [KeyInputGestureBinding(KeyData.OemMinus)]
    public class GraphZoomOutCommand : GraphBarCommand
    {
        public override void Initialize()
        {
            this.IconResourceKey = "IxZoomOut";
            this.DisplayName = this.AdditionalInfo = TextResource.ZoomOut;
        }

        protected override void Handle()
        {
            // Divides by the factor that zoom-in multiplies by; with a factor of 1.25, a zoom of
            // 1.25 drops back to 1.
            Graph.Zoom = Graph.Zoom / Graph.MouseWheelZoomFactor;
        }
    }
}
