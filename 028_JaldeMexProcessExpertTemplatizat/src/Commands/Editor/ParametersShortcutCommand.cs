/*
 * Configures the base open-tool command for ParametersViewModel and builds new instances of that
 * tool on demand.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public class ParametersShortcutCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
            DisplayName = Strings.Parameters;
            AdditionalInfo = Strings.MsgxParameterExplorer;
            IconResourceKey = "IxTwsxParameterExplorer";
            TypeTool = typeof(ParametersViewModel);
        }
        public override IGraphicalTool GetNewInstanceTool()
        {
            // The read-only argument is evaluated once, when the tool is created: it is true only
            // when the editor's Mode equals EditorMode.ReadOnly. The tool is named with the same
            // Parameters string used as DisplayName, and it is pinned.
            return new ParametersViewModel(Context.ViewFrame, Context.Editor.Mode == EditorMode.ReadOnly)
            {
                ToolName = Strings.Parameters,
                IsPinned = true
            };
        }
    }
}
