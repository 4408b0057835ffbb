/*
 * Opens the instance editor for an application explorer instance on double-click, Enter, toolbar
 * or context menu. A lazy instance target is edited through the ApplicationExplorerContext of its
 * frame, and any other target falls back to the search-result behaviour inherited from the base
 * class.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    [KeyInputGestureBinding(KeyData.Enter)]
    [CommandBinding(typeof(LazyApplicationInstanceViewModel), CommandTriggers.DoubleClick | CommandTriggers.Enter | CommandTriggers.Toolbar | CommandTriggers.RightClick, CommandInvokingEnvironments.Normal, "ApplicationExplorer", false, DisplayCategory = 1, DisplayOrder = 1)]
    [CommandBinding(typeof(InstanceViewModel), CommandTriggers.DoubleClick | CommandTriggers.Enter | CommandTriggers.Toolbar | CommandTriggers.RightClick, CommandInvokingEnvironments.Normal, "ApplicationExplorer", false, DisplayCategory = 1, DisplayOrder = 1)]
    public class OpenInstanceEditor : OpenInstanceEditorFromSearchResult
    {
        public override Result Execute()
        {
            // Model is cast with "as", so instance is null when the wrapped model is not an
            // Instance. The frame must implement IContextProvider whose ContextInfo is an
            // ApplicationExplorerContext, or the casts throw.
            if (Target is LazyInstanceViewModel lazyInstanceViewModel)
            {
                var instance = lazyInstanceViewModel.ViewModel.Model as Instance;
                ((ApplicationExplorerContext)((IContextProvider)lazyInstanceViewModel.Frame).ContextInfo).EditExplorerItem(instance);

                return new Result { IsSuccess = true };
            }
            else
            {
                // Non-lazy targets, such as an InstanceViewModel, use the inherited editor-opening
                // path.
                return base.Execute();
            }
        }
    }
}
