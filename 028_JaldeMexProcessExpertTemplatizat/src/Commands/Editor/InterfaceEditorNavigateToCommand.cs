namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// The interface editor navigate to command.
    /// </summary>
    [CommandBinding(typeof(InterfaceEditorViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, "", DisplayOrder = 0, DisplayCategory = 75)]
    public class InterfaceEditorNavigateToCommand : BaseTemplateNavigateToCommand
    {        
    }
}
