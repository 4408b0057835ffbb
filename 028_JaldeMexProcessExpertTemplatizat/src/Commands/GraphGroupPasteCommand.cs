using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong> A command to paste a root object </p>
    /// </summary>
    [CommandBinding(typeof(GraphGroup), CommandTriggers.RightClick | CommandTriggers.ShortcutKeyPressed, CommandInvokingEnvironments.Silverlight, "", DisplayOrder = 20, DisplayCategory = 85), KeyInputGestureBinding(ModifierKeys.Control, KeyData.V)]
    public class GraphGroupPasteCommand : ExplorerCommand
    {        
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = "IxPaste";            
            DisplayName = AdditionalInfo = TextResources.ActionPaste;            
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {    
            // The paste is done by the group view model itself, not by the context.
            Target.Paste();
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {                        
            // Ctrl+V and the menu entry are both enabled only when the group reports that it can
            // paste.
            return Target.CanPaste();
        }
    }
}
