/*
 * Adds a locations command to the context menu of taxonomy explorer items and find-usages base
 * template items. It keeps the inherited LocationsCommand behavior but turns off navigation.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(
        typeof(TaxonomyExplorerItemViewModel),
        CommandTriggers.ContextMenu,
        CommandInvokingEnvironments.Tool,
        DisplayCategory = 75,
        DisplayOrder = 30)]
    [CommandBinding(
        typeof(FindUsagesBaseTemplateViewModel),
        CommandTriggers.ContextMenu,
        CommandInvokingEnvironments.Tool,
        DisplayCategory = 75,
        DisplayOrder = 30)]
    public class FindUsagesLocationsCommand : LocationsCommand
    {
        public override void Initialize()
        {
            base.Initialize();
            // This runs after base initialization, so it takes precedence over any value the base
            // sets.
            AllowNavigation = false;
        }
    }
}
