using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// The ListBaseTemplateLocationsCommand class.
    /// </summary>
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.RightClick, CommandInvokingEnvironments.Silverlight, "", DisplayCategory = 76, DisplayOrder = 25)]
    public class ListBaseTemplateLocationsCommand : LocationsCommand
    {
    }
}
