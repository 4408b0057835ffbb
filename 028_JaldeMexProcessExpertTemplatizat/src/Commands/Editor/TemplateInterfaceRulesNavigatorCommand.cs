/*
 * Adds a View menu entry to the template editor that opens the interface rules table tool.
 * Initialize sets the label, the icon key and the tool type. GetTool looks for a rules table of
 * Interface type among the editor's tools. GetNewInstanceTool builds a new pinned, closable one
 * for the current view frame. The two tool methods match on the same RuleTableType.Interface, so
 * the table that gets built is the kind GetTool finds.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using System.Linq;
    using JaldeMex.ProcessExpert.AdaptedFramework.CommandDefinition.CommandCategories;
    using JaldeMex.ProcessExpert.AdaptedFramework.CommandDefinition.CommandInfos;
    using JaldeMex.ProcessExpert.Base.Branding;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.CommandDefinition.CommandExecutionContexts;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.CommandDefinition.CommandInfos;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;
    using JaldeMex.ProcessExpert.Workspaces.Extensions;

    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.Canvas, "Tws.$ViewMenuItem",
        DisplayCategory = 5, DisplayOrder = 50)]
    public class TemplateInterfaceRulesNavigatorCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
            DisplayName = Resources.Base.Strings.InterfaceRules;
            IconResourceKey = "IxTwsxRuleTable";
            TypeTool = typeof(RulesTableViewModel);
        }
        public override JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions.IGraphicalTool GetTool()
        {
            // Other rules table types in the same collection are skipped. FirstOrDefault returns
            // null when no interface table exists.
            return ((BaseTemplateEditorViewModel)Target).Tools.Collection.OfType<RulesTableViewModel>()
                .Where(t => t.RuleTableType == RuleTableType.Interface)
                .FirstOrDefault();
        }

        public override IGraphicalTool GetNewInstanceTool()
        {
            // The new tool gets the same name as the menu label.
            return new RulesTableViewModel(Context.ViewFrame, RuleTableType.Interface)
            {
                ToolName = Resources.Base.Strings.InterfaceRules,
                IsPinned = true,
                AllowClose = true,
            };
        }
    }
}
