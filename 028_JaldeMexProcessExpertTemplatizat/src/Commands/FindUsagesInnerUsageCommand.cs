/*
 * Handles a double-click on a FindUsagesBaseTemplateViewModel row in WPF by asking the context to
 * show the usages of that row's model. The command is blocked for disabled rows and uses the
 * lowest possible int as its display category.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong> Navigation to taxonomy Inner Usage command.</p>    
    /// <p><strong>Lifecycle.</strong> transient.</p>
    /// </summary>
    [CommandBinding(typeof(FindUsagesBaseTemplateViewModel), CommandTriggers.DoubleClick, CommandInvokingEnvironments.Wpf, "", DisplayOrder = 0, DisplayCategory = -2147483648)]
    public class FindUsagesInnerUsageCommand : Command
    {
        /// <summary>
        /// <see cref="Command.Initialize"/>
        /// </summary>
        public override void Initialize()
        {            
            // The same resource string serves as both the caption and the additional info text.
            DisplayName = AdditionalInfo = Strings.UsedFrom;
            IconResourceKey = "IxTwsxUsedBy";
        }

        /// <summary>
        /// <see cref="Command.CanExecute"/>
        /// </summary>          
        public override bool CanExecute()
        {
            // This returns the inverse of the row's IsDisable flag, so a disabled row reports that
            // the command cannot run.
            return !Target.IsDisable;
        }

        /// <summary>
        /// <see cref="AbstractCommand.Handle"/>
        /// </summary>         
        protected override void Handle()
        {
            // The context receives the row's Model rather than the view model itself.
            Context.Usages(Target.Model);
        }
    }
}
