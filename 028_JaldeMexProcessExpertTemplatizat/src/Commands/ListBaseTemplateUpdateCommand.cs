using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{  
    /// <summary>
    /// <p><strong>Description.</strong> Represents the command to navigate to editor view and set remote model the <see cref="ListBaseTemplate.BaseTemplate"/> providing the  <see cref="TemplateContextViewModel.SelectedBaseTemplate"/> as event argument </p> 
    /// </summary>    
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.RightClick, CommandInvokingEnvironments.Silverlight, null, DisplayOrder = 20, DisplayCategory = 101)]    
    public class ListBaseTemplateUpdateCommand : ExplorerServerCommand
    {     
        /// <summary>
        /// <see cref="Command.Initialize"/>
        /// </summary>
        public override void Initialize()
        {
            // The inner command is built here in Initialize, so it captures the BaseTemplate of
            // the target current at that time.
            DisplayName = Strings.LxUpdate;
            IconResourceKey = "IxUpdate";

            InnerCommand = new UpdateTemplate { Target = Target.BaseTemplate };
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            // The update itself goes through the explorer context.
            Context.Update(Target.BaseTemplate);
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            // This always returns true, so whether the update is allowed depends on the lock check
            // in Execute.
            return true;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>The <see cref="Result"/>.</returns>
        public override Result Execute()
        {
            // Only a ListBaseTemplate target is checked for a lock; any other target goes on to
            // the base execute.
            var baseTemplate = Target as ListBaseTemplate;

            if (baseTemplate != null && baseTemplate.IsTemplateLockedForEditing())
            {
                // A locked template returns a failed result and does not reach the server command.
                return new Result { IsSuccess = false };
            }
            return base.Execute();
        }
    }
}
