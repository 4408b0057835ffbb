/*
 * Export-menu entry at category 1, order 51, that saves the template graph as a JPEG image through
 * the graph binder.
 */
using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Extension
{
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, PeConstants.ExportMenuItem, DisplayCategory = 1, DisplayOrder = 51)]
    public class BaseTemplateExportToJpegCommand : EditorCommand
    {
        public override void Initialize()
        {
            DisplayName = Strings.LxMenuxExportxJpeg;
        }

        protected override void Handle()
        {
            // The type argument selects WPF's JpegBitmapEncoder; the format label and the *.jpg
            // filter go with it to the binder's Export.
            Context.Graph.Binder.Export<System.Windows.Media.Imaging.JpegBitmapEncoder>("JPEG", "*.jpg");
        }
    }
}
