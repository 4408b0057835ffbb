/*
 * Export-menu entry at category 1, order 50, that saves the template graph as a PNG image through
 * the graph binder.
 */
using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Extension
{
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, PeConstants.ExportMenuItem, DisplayCategory = 1, DisplayOrder = 50)]
    public class BaseTemplateExportToPngCommand : EditorCommand
    {
        public override void Initialize()
        {
            DisplayName = Strings.LxMenuxExportxPng;
        }

        protected override void Handle()
        {
            // The type argument selects WPF's PngBitmapEncoder; the format label and the *.png
            // filter go with it to the binder's Export.
            Context.Graph.Binder.Export<System.Windows.Media.Imaging.PngBitmapEncoder>("PNG", "*.png");
        }
    }
}
