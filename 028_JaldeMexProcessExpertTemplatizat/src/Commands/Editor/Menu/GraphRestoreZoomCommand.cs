/*
 * Resets the graph control's zoom to 1. It is offered as a main-menu button and as the Ctrl+1
 * shortcut on the template editor view model.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    using Resource = Resources.Base;
    using TextResource = CommonResources.Resources.TextResources;
    using FoundationEssentials.Commands;
    using ViewModels;
    [CommandBinding(typeof(Controls.YGraphTemplatizationControl), CommandTriggers.ButtonClick, CommandInvokingEnvironments.Template, "Tws.$MainMenu", DisplayCategory = 30, DisplayOrder = 15)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyInput, CommandInvokingEnvironments.Template)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.D1)]
    public class GraphRestoreZoomCommand : GraphBarCommand
    {
        public override void Initialize()
        {
            this.IconResourceKey = "IxRestoreZoom";
            this.DisplayName = this.AdditionalInfo = TextResource.RestoreZoom;
        }

        protected override void Handle()
        {
            // Assigning Zoom directly discards whatever zoom the zoom-in, zoom-out or
            // fit-to-content steps produced.
            this.Graph.Zoom = 1d;
        }
    }
}
