/*
 * Configures the base open-tool command for LocationsExplorerViewModel, using one string for both
 * DisplayName and AdditionalInfo, and builds new instances of that tool on demand.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public class LocationExplorerShortcutCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
                    DisplayName = AdditionalInfo = Strings.LocationsExplorer;
                    IconResourceKey = "IxTwsxListxLocations";
                    TypeTool = typeof(LocationsExplorerViewModel);
        }
        public override IGraphicalTool GetNewInstanceTool()
        {
            // Each call builds a fresh explorer bound to the context's ViewFrame and already
            // pinned. Unlike the parameters tool, it sets no ToolName.
            return new LocationsExplorerViewModel(Context.ViewFrame)
            {
                IsPinned = true
            };
        }
    }
}
