using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{    
    /// <summary>
    /// <p>
    /// <see cref="CommandGroup"/> class with group for <see cref="Reference"/> details.
    /// </p>
    /// </summary>
    public class BaseTemplateNavigateToCommand : CommandGroupWithoutFeedback
    {
        /// <summary>
        /// <see cref="Command.Initialize"/>
        /// </summary>
        public override void Initialize()
        {
            // Base initialization runs first so the label and enabled state set below are not
            // overwritten.
            base.Initialize();
            DisplayName = Strings.Inspect;
            IsEnabled = true;       
        }        

        /// <summary>
        /// <see cref="CommandGroup.PopulateGroup"/>
        /// </summary>
        public override void PopulateGroup()
        {                                    
            // The group holds a single entry, which shares this group's target.
            InnerCommands.Add(new FindUsagesShortcutCommand { Target = Target });           
        }          
    }    
}
