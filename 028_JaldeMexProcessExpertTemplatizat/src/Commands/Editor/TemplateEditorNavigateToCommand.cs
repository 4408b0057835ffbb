namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// The template editor navigate to command.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, "", DisplayOrder = 0, DisplayCategory = 75)]
    public class TemplateEditorNavigateToCommand : BaseTemplateNavigateToCommand
    {        
    }
}
