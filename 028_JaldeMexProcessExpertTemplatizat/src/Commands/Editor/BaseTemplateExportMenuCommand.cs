/*
 * Adds the Export group to the editor's main menu at category 15, order 55, for any
 * BaseTemplateEditorViewModel. Initialize stores PeConstants.ExportMenuItem as the group's
 * ExecutionContext. The SBK, PNG, JPEG and GIF export commands bind to that same key.
 */
using System.Threading;

using JaldeMex.ProcessExpert.CommonResources.Resources;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

using JaldeMex.ProcessExpert.ClientEssentials.Commands;

using Resources = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources;

using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, "Tws.MainMenuItem", DisplayCategory = 15, DisplayOrder = 55)]
    public class BaseTemplateExportMenuCommand : CommandGroupContext
    {
        public override void Initialize()
        {
            DisplayName = TextResources.Export;
            ExecutionContext = PeConstants.ExportMenuItem;
            IconResourceKey = PeConstants.Symbol.IxExport;
            base.Initialize();
        }
    }
}
