using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong> Represents the cut command for explorer </p>
    /// </summary>
    public class ExplorerCutCommand : MultiCommand
    {  
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            // The cut command reuses the copy icon key.
            IconResourceKey = "IxCopy";            
            DisplayName = AdditionalInfo = TextResources.ActionCut;            
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            // Only targets that are view models are passed, and each is unwrapped to its model
            // before the cut.
            Context.Cut(AllTargets.OfType<ViewModelBase>().Select(v => (object)v.Model));
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            // A selection that includes a graph root cannot be cut, even when the other targets
            // could be.
            return !AllTargets.OfType<GraphRoot>().Any();
        }

        /// <summary>
        /// Determines whether this instance is visible.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsVisibleCommand()
        {
            // This uses the same rule as CanExecute, so a root in the selection hides the entry
            // instead of only disabling it.
            return !AllTargets.OfType<GraphRoot>().Any();
        }
    }
}
