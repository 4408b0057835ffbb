/*
 * Selects the matching node when a search result in the application explorer is chosen by context
 * menu, double click or Enter. InstanceHandle, run by the inherited Execute, passes the target
 * view model's model as an Entity to the resolved context's Search.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(SearchApplicationExplorerViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Client, "", DisplayOrder = 2, DisplayCategory = 0)]
    [CommandBinding(typeof(SearchApplicationExplorerViewModel), CommandTriggers.EnterKey, CommandInvokingEnvironments.Client, "", DisplayOrder = 2, DisplayCategory = 0)]
    [CommandBinding(typeof(SearchApplicationFolderViewModel), CommandTriggers.ContextMenu | CommandTriggers.DoubleClick | CommandTriggers.EnterKey, CommandInvokingEnvironments.Client, "", DisplayOrder = 2, DisplayCategory = 0)]
    [CommandBinding(typeof(SearchApplicationInstanceViewModel), CommandTriggers.ContextMenu | CommandTriggers.DoubleClick | CommandTriggers.EnterKey, CommandInvokingEnvironments.Client, "", DisplayOrder = 2, DisplayCategory = 0)]
    [KeyInputGestureBinding(KeyData.Enter)]
    public class SearchNodeFocusCommand : ApplicationCommand
    {
        public override void Initialize()
        {
            // Sets only the display name; no extra info text is given.
            DisplayName = Strings.Select;
        }

        protected override void InstanceHandle()
        {
            // Target must be an IViewModel whose model is an Entity, or the casts throw; Context
            // comes from the base property.
            Context.Search((Entity)((IViewModel)Target).Model);
        }
    }
}
