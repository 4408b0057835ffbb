/*
 * Handles a double-click on an application explorer search result, whether an instance or a
 * folder. When the target is one of those search view models, the command marks the frame's
 * ApplicationExplorerContext as a search context and asks it to edit the entity behind the row.
 * For any other target it shows properties through the CommandTarget property, which first unwraps
 * a LazyItemViewModel. Initialize applies the same type test to choose between the Edit and
 * Properties labels.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Instantiation.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using WinApp = JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    /// <summary>
    /// Open instance editor
    /// </summary>
    [CommandBinding(typeof(WinApp.SearchApplicationInstanceViewModel), CommandTriggers.DoubleClicked, CommandInvokingEnvironments.Client, "ApplicationExplorer", false, DisplayCategory = 0, DisplayOrder = 2)]
    [CommandBinding(typeof(WinApp.SearchApplicationFolderViewModel), CommandTriggers.DoubleClicked, CommandInvokingEnvironments.Client, "ApplicationExplorer", false, DisplayCategory = 0, DisplayOrder = 2)]
    public class OpenInstanceEditorFromSearchResult : StaticTargetCommand
    {
        /// <summary>
        /// Gets command target
        /// </summary>
        private IUiPropertyDisplayer CommandTarget
        {
            get
            {
                // A LazyItemViewModel only wraps the real item, so the displayer is taken from its
                // ViewModel; with "as", a wrapped model that does not implement
                // IUiPropertyDisplayer gives null.
                IUiPropertyDisplayer commandTarget = null;
                if (this.Target is LazyItemViewModel)
                {
                    commandTarget = (this.Target as LazyItemViewModel).ViewModel as IUiPropertyDisplayer;
                }
                else
                {
                    // A direct cast, so a target that neither is a LazyItemViewModel nor
                    // implements IUiPropertyDisplayer throws InvalidCastException.
                    commandTarget = (IUiPropertyDisplayer)this.Target;
                }
                return commandTarget;
            }
        }

        /// <summary>
        /// Method to determine whether the command can execute
        /// </summary>
        /// <returns>true is command can execute otherwise false</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Executes command
        /// </summary>
        /// <returns>a successful result</returns>
        public override Result Execute()
        {
            JaldeMex.ProcessExpert.InstantiationWorkArea.ViewModels.SearchItemViewModel searchViewModel = null;
            // Both search types can be assigned to SearchItemViewModel; the instance type is tried
            // first and the folder type only when that gives null.
            searchViewModel = this.Target as WinApp.SearchApplicationInstanceViewModel;
            if (searchViewModel == null)
            {
                searchViewModel = this.Target as WinApp.SearchApplicationFolderViewModel;
            }
            if (searchViewModel != null)
            {
                Entity targetInstanceEntity = (Entity)searchViewModel.Model; ;
                // The frame must implement IContextProvider or this cast throws; when ContextInfo
                // is not an ApplicationExplorerContext, nothing is edited and success is still
                // returned.
                ApplicationExplorerContext contextInfo = ((IContextProvider)searchViewModel.Frame).ContextInfo as ApplicationExplorerContext;
                if (contextInfo != null)
                {
                    // The flag is set before EditExplorerItem runs, so the context already carries
                    // it during the edit call.
                    contextInfo.IsSearchContext = true;
                    contextInfo.EditExplorerItem(targetInstanceEntity);
                }
            }
            else
            {
                // Reached only for targets that are neither search type, for example a lazy item
                // wrapping another view model.
                this.CommandTarget.ShowProperties();
            }
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Initializes the command
        /// </summary>
        public override void Initialize()
        {
            // This must match the type test in Execute so that the label reads Edit exactly when
            // Execute edits the entity.
            if (Target is WinApp.SearchApplicationInstanceViewModel || Target is WinApp.SearchApplicationFolderViewModel)
            {
                DisplayName = TextResources.Edit;
                this.AdditionalInfo = TextResources.Edit;
            }
            else
            {
                DisplayName = TextResources.ActionProperties;
                this.AdditionalInfo = TextResources.ActionProperties;
            }
        }
    }
}
