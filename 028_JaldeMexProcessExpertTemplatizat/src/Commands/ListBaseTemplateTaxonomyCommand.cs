using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong> Represents the command to navigate to taxonomy view setting the <see cref="ListBaseTemplate"/> providing the <see cref="ListBaseTemplateContextViewModel.SelectedBaseTemplate"/> as event argument </p> 
    /// </summary>    
    public class ListBaseTemplateTaxonomyCommand : Command
    {
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            // This command has no binding attribute of its own, so it appears only where other
            // code registers it.
            DisplayName = AdditionalInfo = Strings.TaxonomyExplorer;
            IconResourceKey = "IxTwsxDependencyTree";
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            // The taxonomy view receives the template behind the list item, not the list view
            // model.
            Context.Taxonomy(Target.BaseTemplate);            
        }
    }
}
