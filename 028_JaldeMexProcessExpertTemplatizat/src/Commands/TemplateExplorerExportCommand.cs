using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// Export template command.
    /// </summary>
    [CommandBinding(typeof(TemplateExplorer), CommandTriggers.RightClick, CommandInvokingEnvironments.Silverlight, null, DisplayCategory = 88, DisplayOrder = 0)]
    public class TemplateExplorerExportCommand : ExportCommand
    {
    }
}
