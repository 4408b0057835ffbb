/*
 * Opens a page for refinement from the assignment editor or the explorer. The target's IRefinable
 * implementation receives a set of commands keyed to the page. Execute takes the Page model from
 * either target view model and builds WrapParameters. Its open, save, save-all and close commands
 * all carry the parent project key and the page key, and it adds a dirty query on the page.
 * CanExecute mirrors the inner command's enabled state and its disabled reason.
 */
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.DomainObjectInterface.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands;
using JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using JaldeMex.ProcessExpert.Project.Queries;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Refinement implementation for a page. Populates SaveCommand, SaveAllCommand, CloseCommand, DirtyQuery and wraps them in the returned object
    /// </summary>
    [CommandBinding(typeof(PageContainerViewModel), CommandTriggers.DoubleClick | CommandTriggers.KeyShortcut | CommandTriggers.Click, CommandInvokingEnvironments.AssignmentEditor, "AssignmentEditor", false, DisplayCategory = 0, DisplayOrder = 1)]
    [KeyInputGestureBinding(new KeyData[] { KeyData.Enter })]
    [CommandBinding(typeof(PageViewModel), CommandTriggers.DoubleClick | CommandTriggers.KeyShortcut | CommandTriggers.Click, CommandInvokingEnvironments.ContextMenu, "ProjectExplorer", false, DisplayCategory = 1, DisplayOrder = 4)]
    public class OpenPageRefinement : Refine
    {

        /// <summary>
        /// Initializes the command display name
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.DisplayName = VjcTextResources.EditPage;

        }

        /// <summary>
        /// This method wraps all commands that have to be implemented from inner command to highlight the refinement
        /// </summary>
        /// <returns> Returns Command Result </returns>
        public override Result Execute()
        {
            // Stays null for any target other than the two bound view models; InitializeWrap then
            // receives null instead of parameters.
            Page page = null;

            if (Target is PageViewModel)
            {
                page = (Page)((PageViewModel)Target).Model;
            }
            else if (Target is PageContainerViewModel)
            {
                page = (Page)((PageContainerViewModel)Target).Model;
            }


            // The target must implement IRefinable, or the hard cast throws. SaveCommand and
            // SaveAllCommand differ only by IsSaveAll = true. Each command carries the same
            // ParentProject.Key and page Key, so for project key A and page key B all four
            // commands address page B of project A.
            return ((ProjectWorkArea.Interfaces.IRefinable)Target).InitializeWrap(page != null ? new WrapParameters()
            {
                OpenCommand = new StartPageRefinement
                {

                    ProjectKey = page.ParentProject.Key,
                    ContainerKey = page.Key
                },
                SaveCommand = new SavePageRefinement
                {
                    IsEnabled = true,
                    IsVisible = true,
                    ProjectKey = page.ParentProject.Key,
                    ContainerKey = page.Key

                },
                SaveAllCommand = new SavePageRefinement
                {
                    IsEnabled = true,
                    IsVisible = true,
                    ProjectKey = page.ParentProject.Key,
                    ContainerKey = page.Key,
                    IsSaveAll = true
                },
                CloseCommand = new ClosePageRefinement
                {
                    ProjectKey = page.ParentProject.Key,
                    ContainerKey = page.Key
                },
                IsDirtyQuery = new IsRefineContentModified() { Target = page }
            }
            : null
            );

        }

        // Copies ReasonIfDisabled from the inner command only when it is disabled; when it is
        // enabled, any earlier reason is left as it was.
        public override bool CanExecute()
        {
            var isEnabled = this.InnerCommand.IsEnabled;
            if (!isEnabled)
            {
                this.ReasonIfDisabled = this.InnerCommand.ReasonIfDisabled;
            }
            return isEnabled;
        }

    }
}
