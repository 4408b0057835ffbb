using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong> Represents the command to navigate to taxonomy view setting the <see cref="IIncluded.GetTargetBaseTemplate()"/> as event argument </p> 
    /// </summary>    
    public class BaseTemplateUsagesCommand : Command
    {
        /// <summary>
        /// <see cref="Command.Initialize"/>
        /// </summary>
        public override void Initialize()
        {
            DisplayName = AdditionalInfo = Strings.UsedFrom;
            IconResourceKey = "IxTwsxUsedBy";
        }

        /// <summary>
        /// <see cref="AbstractCommand.Handle"/>
        /// </summary>        
        protected override void Handle()
        {
            // Usages are looked up for the template that the included item points to.
            Context.Usages(Target.GetTargetBaseTemplate());
        }
    }
}
