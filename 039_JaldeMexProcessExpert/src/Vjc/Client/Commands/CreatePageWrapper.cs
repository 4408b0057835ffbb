/*
 * Offers a "create page" command on explorer and assignment-editor targets. For a container-pane
 * target, Execute finds the ProjectContainerViewModel and calls CreatePage on it at once. For an
 * explorer tree target, it opens the assignment editor, subscribes to LoadDataFinished and starts
 * loading, so the page is created only after loading ends. The load handler either creates the
 * page at once, if the pane already has its project container, or stores the creation in
 * OnContainersLoadedCallBack; it then unsubscribes itself. CanExecute accepts the three container
 * view model types directly and defers to the base class for anything else.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using V = JaldeMex.ProcessExpert.Vjc.Project.Commands;
using P = JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using E = JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views;
using ProjectItem= JaldeMex.ProcessExpert.Vjc.Project.VjcProject;
using VjcPage = JaldeMex.ProcessExpert.Vjc.Project.Page;
using JaldeMex.ProcessExpert.ProjectWorkArea;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to create new Page.
    /// </summary>
    [CommandBinding(
            typeof(VjcPagesViewModel),
            CommandTriggers.Click,
            CommandInvokingEnvironments.ContextMenu,
            "ProjectExplorer",
            false,
            DisplayCategory = 1,
            DisplayOrder = 1)]
    [CommandBinding(
   typeof(VjcContainersViewModel),
       CommandTriggers.Click,
       CommandInvokingEnvironments.ContextMenu,
       "ProjectExplorer",
       false,
       DisplayCategory = 1,
       DisplayOrder = 2)]
    [CommandBinding(
        typeof(ProjectContainerViewModel),
        CommandTriggers.Click,
        CommandInvokingEnvironments.AssignmentEditor,
        "AssignmentEditor",
        false,
        DisplayCategory = 0,
        DisplayOrder = 0)]
    [CommandBinding(
            typeof(PageContainerViewModel),
            CommandTriggers.Click,
            CommandInvokingEnvironments.AssignmentEditor,
            "AssignmentEditor",
            false,
            DisplayCategory = 0,
            DisplayOrder = 0)]
    public class CreatePageWrapper : CreateInnerContentItem<V.CreatePage>
    {
        /// <summary>
        /// Runs the base initialization first, then sets the caption shown in the menus.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            DisplayName = VjcTextResources.ActionCreatePage;
        }

        /// <summary>
        /// Command Execute
        /// </summary>
        /// <returns>Returns Command Result</returns>
        public override Result Execute()
        {
            // Every branch reports success; the explorer branches report it as soon as editor
            // loading starts, before any page exists.
            Result result = new Result { IsSuccess = true };
            ProjectContainerViewModel vjcProjectViewModel = null;
            if (Target is ProjectContainerViewModel)
            {
                vjcProjectViewModel = Target as ProjectContainerViewModel;
            }
            else if (Target is PageContainerViewModel)
            {
                // Relies on the page container's parent being a
                // SupervisionContainersPaneViewModel; the page is then created on that pane's
                // project container.
                vjcProjectViewModel = (((PageContainerViewModel)Target).ParentViewModel as SupervisionContainersPaneViewModel).ProjectContainerViewModel;

            }
            else if (Target is VjcContainersViewModel)
            {
                VjcContainersViewModel containerViewModel = Target as VjcContainersViewModel;
                // Opens the editor for the owning project with null for the locations, unlike the
                // pages branch below, which passes two locations.
                var _viewFrame = OpenFrameHelper.OpenAssignmentEditor(containerViewModel.Parent as VjcProjectViewModel, null);
                P.AssignmentEditorViewModel assgnmentEditorView = (_viewFrame.Content as P.AssignmentEditorViewModel);
                // The handler is attached before LoadData so it is in place when loading
                // completes.
                assgnmentEditorView.LoadDataFinished += OnAssignmentEditorLoadDataFinished;
                _viewFrame.LoadData();
                // Returns before the shared CreatePage call at the end; the page is created later,
                // in OnAssignmentEditorLoadDataFinished.
                return result;
            }
            else if (Target is VjcPagesViewModel)
            {
                List<String> locations = new List<String>();
                var vjcProjectViewModel1 = (((ProjectTreeItemViewModel)Target).Parent as VjcProjectViewModel);
                // Two relative locations are passed: the root ".\" and the project's Containers
                // folder. For a parent identifier "Plant1", the second is ".\Plant1\Containers".
                locations.Add(".\\");
                locations.Add("." + "\\" + ((ProjectTreeItemViewModel)((VjcPagesViewModel)Target)).Parent.Identifier + "\\Containers");
                var _viewFrame = OpenFrameHelper.OpenAssignmentEditor(vjcProjectViewModel1, locations);
                P.AssignmentEditorViewModel assgnmentEditorView = (_viewFrame.Content as P.AssignmentEditorViewModel);
                assgnmentEditorView.LoadDataFinished += OnAssignmentEditorLoadDataFinished;
                _viewFrame.LoadData();

                return result;
            }
             // Reached only for ProjectContainerViewModel and PageContainerViewModel targets; the
             // new page's command targets the project model.
             vjcProjectViewModel.CreatePage(new V.CreatePage() { Target = vjcProjectViewModel.Model });
            
            return result;
        }


        /// <summary>
        /// Runs once the assignment editor has loaded. It creates the page only when the editor's
        /// container pane is a SupervisionContainersPaneViewModel.
        /// </summary>
        private void OnAssignmentEditorLoadDataFinished(object sender, EventArgs e)
        {
            if (sender is P.AssignmentEditorViewModel view)
            {
                if (view.ContainerPaneViewModel is SupervisionContainersPaneViewModel containersPaneViewModel)
                {
                    if (containersPaneViewModel.ProjectContainerViewModel != null)
                    {
                        CreatePageCommand(containersPaneViewModel);
                    }
                    else
                    {
                        // The pane has no project container yet, so creation is stored and runs
                        // when the containers finish loading. Assigning replaces any callback
                        // stored earlier.
                        containersPaneViewModel.OnContainersLoadedCallBack = () =>
                        {
                            CreatePageCommand(containersPaneViewModel);
                        };
                    }
                }

                // Unsubscribes whether or not a page was created, so later LoadDataFinished events
                // on this view do not reach this handler.
                view.LoadDataFinished -= OnAssignmentEditorLoadDataFinished;
            }
        }

        /// <summary>
        /// Builds a CreatePage command that targets the pane's project model and runs it through
        /// the pane's project container view model.
        /// </summary>
        private Result CreatePageCommand(SupervisionContainersPaneViewModel containersPaneViewModel)
        {
            return containersPaneViewModel.ProjectContainerViewModel.CreatePage(new V.CreatePage() { Target = containersPaneViewModel.ProjectContainerViewModel.Model });
        }

        /// <summary>
        /// Override method to identify Objects
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // VjcPagesViewModel is not listed here, so its enabled state comes from
            // base.CanExecute.
            if (Target is ProjectContainerViewModel || Target is PageContainerViewModel || Target is VjcContainersViewModel)
                return true;
            else
            {
                return base.CanExecute();
            }
        }
    }
}
