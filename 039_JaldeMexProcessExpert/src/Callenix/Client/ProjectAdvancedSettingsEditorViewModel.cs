/*
 * Drives the advanced project-settings editor inside a wrap container. It claims every
 * contextual-help request: a request that comes from an Image returns a diagnostic-severity
 * context, and any other request returns the editor's help topic. Running a command first checks
 * the status of the tool behind the wrapped view model's slot, and executing a CommandInfo passes
 * straight to CommandExecution.
 */
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Vjc.Client.Source.Editors.PageEdit.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    internal class ProjectAdvancedSettingsEditorViewModel : WrapContainerViewModel
    {
        public override bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Images get a diagnostic-severity context with a fixed "not available" text instead
            // of a help topic.
            if (item.OriginalSource is Image)
                return new HelpContext("Relevant help topic not available", TrailSeverity.Diagnostic);
            return new HelpContext("PE.EditPageVMEditor");
        }

        protected override void ExecuteCommand()
        {
            // The tool status is checked for this view model against the wrapped view model's tool
            // slot identity.
            ExecuteCommandHelper.CheckToolStatus(this, WrapViewModel.ToolSlotIdentity);
        }

        protected override Result Execute(CommandInfo command)
        {
            return CommandExecution(command);
        }
        protected override void ResetClosingStatus()
        {
        }
    }
}
