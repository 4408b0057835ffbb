using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong> A command to import a template </p>
    /// </summary>
    [CommandBinding(typeof(TemplateExplorer), CommandTriggers.RightClick, CommandInvokingEnvironments.Silverlight, null, DisplayCategory = 88, DisplayOrder = 10)]
    public class TemplateExplorerImportCommand : ExplorerCommand
    {        
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = "IxImport";
            DisplayName = AdditionalInfo = TextResources.Import;
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            // With no argument, the import is not tied to a particular group.
            Context.Import();
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            // Import is always enabled from the explorer, whatever is selected.
            return true;
        }
    }
}
