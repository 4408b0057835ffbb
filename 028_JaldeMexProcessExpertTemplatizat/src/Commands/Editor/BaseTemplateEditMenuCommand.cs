/*
 * Registers a main-menu Edit entry for the template editor as a command group, placed by display
 * category 10 and order 40.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

using JaldeMex.ProcessExpert.ClientEssentials.Commands;

using Resources = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources;

using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, "Tws.MainMenuItem", DisplayCategory = 10, DisplayOrder = 40)]
    public class BaseTemplateEditMenuCommand : CommandGroupContext
    {
        public override void Initialize()
        {
            DisplayName = Resources.Base.Strings.MenuEdit;
            // The caption and the execution context are both assigned before base.Initialize runs,
            // so the base setup already sees them.
            ExecutionContext = PeConstants.EditMenuItem;
            base.Initialize();
        }
    }
}
