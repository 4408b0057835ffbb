/*
 * Export-menu entry at category 1, order 52, that saves the template graph as a GIF image through
 * the graph binder.
 */
using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Extension
{
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, PeConstants.ExportMenuItem, DisplayCategory = 1, DisplayOrder = 52)]
    public class BaseTemplateExportToGifCommand : EditorCommand
    {
        public override void Initialize()
        {
            DisplayName = Strings.LxMenuxExportxGif;
        }

        protected override void Handle()
        {
            // The type argument selects WPF's GifBitmapEncoder; the format label and the *.gif
            // filter go with it to the binder's Export.
            Context.Graph.Binder.Export<System.Windows.Media.Imaging.GifBitmapEncoder>("GIF", "*.gif");
        } 
    }
}
