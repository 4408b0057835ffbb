using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{    
    /// <summary>
    /// <p><strong>Description.</strong>Represents Remove selected instances command.</p>    
    /// </summary>    
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.RightClick | CommandTriggers.ShortcutKeyPressed, CommandInvokingEnvironments.Silverlight, null, false, SharedBehaviorGroup = "RemoveTemplateCommand", DisplayOrder = 2, DisplayCategory = 101), KeyInputGestureBinding(KeyData.Delete)]    
    public class ListBaseTemplateSelectionRemove : ListBaseTemplateSelectionDeleteBase
    {
        /// <summary>
        /// <see cref="Command.Initialize"/>
        /// </summary>
        public override void Initialize()
        {
            // IsRemove must be set before base.Initialize, because the base class reads it while
            // it initializes.
            IsRemove = true;
            base.Initialize();
        }

        /// <summary>
        /// <see cref="Command.IsVisibleCommand"/>
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsVisibleCommand()
        {
            // Visibility follows whether the inner command is enabled, so the entry is hidden
            // instead of shown greyed out when removal is not possible.
            return InnerCommand.IsEnabled;
        }
    }
}
