/*
 * Fits the graph into the visible viewport. It is offered as a main-menu button on the graph
 * control and as the Ctrl+0 shortcut on the template editor view model.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    using Resource = Resources.Base;
    using TextResource = CommonResources.Resources.TextResources;
    using FoundationEssentials.Commands;
    using ViewModels;
    /// <summary>
    /// The two bindings use different target types; the inherited Graph property resolves either
    /// one to the same control.
    /// </summary>
    [CommandBinding(typeof(Controls.YGraphTemplatizationControl), CommandTriggers.ButtonClick, CommandInvokingEnvironments.Template, "Tws.$MainMenu", DisplayCategory = 30, DisplayOrder = 20)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyInput, CommandInvokingEnvironments.Template)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.D0)]
    public class GraphFitToContentCommand : GraphBarCommand
    {
        public override void Initialize()
        {
            this.IconResourceKey = "IxFitToContent";
            this.DisplayName = this.AdditionalInfo = Resource.Strings.FitToContent;
        }

        protected override void Handle()
        {
            this.Graph.FitGraphToViewPort(55d);
        }
    }
}
