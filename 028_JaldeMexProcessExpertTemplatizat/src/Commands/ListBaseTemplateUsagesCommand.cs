using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong> Represents the command to navigate to taxonomy view setting the <see cref="ListBaseTemplate"/> providing the <see cref="TemplateContextViewModel.SelectedBaseTemplate"/> as event argument </p>    
    /// </summary>    
    public class ListBaseTemplateUsagesCommand : Command
    {
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            // The label and icon match BaseTemplateUsagesCommand and FindUsagesInnerUsageCommand,
            // so every usages entry looks the same.
            DisplayName = AdditionalInfo = Strings.UsedFrom;
            IconResourceKey = "IxTwsxUsedBy";
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            // Usages are looked up for the template behind the list item.
            Context.Usages(Target.BaseTemplate);
        }
    }
}
