using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong> A command to import a template </p>
    /// </summary>
    [CommandBinding(typeof(GraphGroup), CommandTriggers.RightClick, CommandInvokingEnvironments.Silverlight, "", DisplayOrder = 10, DisplayCategory = 88)]
    public class GraphGroupImportCommand : ExplorerCommand
    {        
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            // The icon and label match TemplateExplorerImportCommand, so both import entries look
            // the same.
            IconResourceKey = "IxImport";
            DisplayName = AdditionalInfo = TextResources.Import;
        }
    
        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            // The group's model is passed so the import goes into that group, unlike the
            // explorer-level import, which passes no target.
            Context.Import(Target.Model);                    
        }
    }
}
