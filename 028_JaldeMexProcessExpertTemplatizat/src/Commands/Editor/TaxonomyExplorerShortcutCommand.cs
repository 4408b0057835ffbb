/*
 * Configures the base open-tool command for TaxonomyExplorerViewModel and builds new instances of
 * that tool on demand.
 */
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public class TaxonomyExplorerShortcutCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
            DisplayName = Strings.TaxonomyExplorer;
            AdditionalInfo = Strings.MsgxDependencyTree;
            IconResourceKey = "IxTwsxDependencyTree";
            TypeTool = typeof(TaxonomyExplorerViewModel);
        }
        public override IGraphicalTool GetNewInstanceTool()
        {
            // Unlike the locations and parameters tools, the taxonomy explorer is handed the
            // editor's Aggregate alongside the ViewFrame.
            TaxonomyExplorerViewModel taxonomyExplorer = new TaxonomyExplorerViewModel(Context.Editor.Aggregate, Context.ViewFrame);
            // The tool is pinned before it is returned, as the other explorer tools are through
            // their initializers.
            taxonomyExplorer.IsPinned = true;
            return taxonomyExplorer;
        }
    }
}
