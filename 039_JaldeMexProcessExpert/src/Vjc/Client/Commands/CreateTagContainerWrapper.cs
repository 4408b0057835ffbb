/*
 * Creates a tag container through a modal dialog. Execute does nothing for TagsViewModel targets.
 * For container-pane targets, it finds the project container and shows the dialog at once. For the
 * explorer's containers node, it opens the assignment editor first and shows the dialog from the
 * LoadDataFinished handler once the pane's project container exists. CreateFbdSection asks the
 * domain object service for a unique default name and fills the dialog view model with one path
 * per project cluster. On OK, it issues CreateTagContainer against the chosen cluster. The pane's
 * IsBusy flag is raised while the blocking dialog is open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contract;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views;
using JaldeMex.ProcessExpert.ProjectWorkArea.BaseLib.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.CommonViews.Views;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Client.Source.Editors.AssignmentEditor.Viewmodels;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using V = JaldeMex.ProcessExpert.Vjc.Project.Commands;
using P = JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using E = JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary> Command to create new TagContainer</summary>
    [CommandBinding(typeof(ProjectContainerViewModel),
            CommandTriggers.Click,
            CommandInvokingEnvironments.AssignmentEditor,
            "AssignmentEditor",
            false,
            DisplayCategory = 0, DisplayOrder = 0)]
    [CommandBinding(typeof(TagContainerViewModel),
            CommandTriggers.Click,
            CommandInvokingEnvironments.AssignmentEditor,
            "AssignmentEditor",
            false,
            DisplayCategory = 0, DisplayOrder = 0)]
    [CommandBinding(typeof(VjcContainersViewModel),
    CommandTriggers.Click,
    CommandInvokingEnvironments.ContextMenu,
    "ProjectExplorer",
    false,
    DisplayCategory = 1,
    DisplayOrder = 1)]
    public class CreateTagContainerWrapper : CreateInnerContentItem<V.CreateTagContainer>
    {
        public override void Initialize()
        {
            base.Initialize();
            DisplayName = VjcTextResources.ActionCreateTagContainer;
        }

        /// <summary>
        /// Command Execute
        /// </summary>
        /// <returns>Returns Command Result</returns>
        public override Result Execute()
        {
            Result result = new Result { IsSuccess = true };

            // A TagsViewModel target skips all work and still returns a successful result.
            if (!(Target is TagsViewModel))
            {
                ProjectContainerViewModel vjcProjectViewModel = null;

                if (Target is ProjectContainerViewModel)
                {
                    vjcProjectViewModel = (ProjectContainerViewModel)Target;
                }
                else if (Target is TagContainerViewModel)
                {
                    // The hard cast requires the tag container's parent to be a
                    // SupervisionContainersPaneViewModel; any other parent throws
                    // InvalidCastException.
                    vjcProjectViewModel = ((SupervisionContainersPaneViewModel)((TagContainerViewModel)Target).ParentViewModel).ProjectContainerViewModel;
                }
                else if (Target is VjcContainersViewModel)
                {
                    VjcContainersViewModel containerViewModel = Target as VjcContainersViewModel;
                    // Opens the editor for the owning project with null for the locations. The
                    // handler is attached before LoadData, so it is in place when loading
                    // completes.
                    var _viewFrame = OpenFrameHelper.OpenAssignmentEditor(containerViewModel.Parent as VjcProjectViewModel, null);
                    (_viewFrame.Content as P.AssignmentEditorViewModel).LoadDataFinished += OnAssignmentEditorLoadDataFinished;
                    _viewFrame.LoadData();
                    // Returns early; the dialog is shown later, from
                    // OnAssignmentEditorLoadDataFinished.
                    return result;
                }

                // Reached for ProjectContainerViewModel and TagContainerViewModel targets, both of
                // which give a project container directly.
                CreateFbdSection(vjcProjectViewModel);
            }

            return result;
        }


        /// <summary>
        /// Requires a project container whose model is a VjcProject and whose parent is a
        /// SupervisionContainersPaneViewModel. The pane supplies the frame, the service and the
        /// busy flag.
        /// </summary>
        private void CreateFbdSection(ProjectContainerViewModel projectContainerViewModel)
        {
            VjcProject vjcProject = projectContainerViewModel.Model as VjcProject;

            //Open new dialog box
            SupervisionContainersPaneViewModel containerViewModel = projectContainerViewModel.ParentViewModel as SupervisionContainersPaneViewModel;
            // Runs GetTagContainerUniqueName on the project through the pane frame's domain object
            // service. It unwraps the string from ResultObject<string>, and that string becomes
            // the prefilled name the user may edit.
            string newTagContainerName = (containerViewModel.Frame.DomainObjectService.ExecuteCommand(new GetTagContainerUniqueName() { Target = vjcProject }).Result as ResultObject<string>).Result;

            // The dialog view model is disposed only after the create command has been issued,
            // because that command reads SelectedPath and ContainerName from it.
            using (CreateTagContainerViewModel createTagContainerViewModel = new CreateTagContainerViewModel(vjcProject, containerViewModel.Frame))
            {
                List<ProjectTreeItemViewModel> paths = new List<ProjectTreeItemViewModel>();
                // Each project cluster becomes one selectable path, in the order of
                // vjcProject.Clusters.
                foreach (Cluster cluster in vjcProject.Clusters)
                {
                    paths.Add(new ClusterViewModel(cluster, null, projectContainerViewModel.Frame));
                }
                createTagContainerViewModel.Paths = paths;
                createTagContainerViewModel.ContainerName = newTagContainerName;
                // Preselects the first cluster. With no clusters, FirstOrDefault yields null and
                // no path is selected.
                createTagContainerViewModel.SelectedPath = paths.FirstOrDefault();
                createTagContainerViewModel.IsPathSelectionEnabled = true;

                CreateContainer createFbdSectionView = new CreateContainer { DataContext = createTagContainerViewModel };
                // The dialog icon is the frame's named resource for the project container's icon
                // key; a resource that is not a Geometry gives null Data.
                createFbdSectionView.IconPath = new Path() { Data = projectContainerViewModel.Frame.GetNamedResource(projectContainerViewModel.IconResourceKey) as Geometry };
                // For a project identifier "Plant1", the title is "Plant1: " followed by this
                // command's display name.
                createFbdSectionView.Title = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", vjcProject.Identifier, this.DisplayName);

                // The pane stays busy while the modal dialog is open and is reset after it closes,
                // whatever the answer.
                containerViewModel.IsBusy = true;

                // Only OK creates the container; any other dialog result leaves the project
                // unchanged.
                if (ViewModelMessageServiceHelper.ShowDialogBlockingAll(containerViewModel, createFbdSectionView) == MessageBoxResult.OK)
                {
                    // Targets the selected cluster's model rather than the project, and uses the
                    // name as the user left it.
                    projectContainerViewModel.CreateContainer(new V.CreateTagContainer() { Target = createTagContainerViewModel.SelectedPath.Model, NewTagContainerName = createTagContainerViewModel.ContainerName });
                }

                containerViewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Runs once the assignment editor has loaded. It shows the dialog only when the editor's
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
                        CreateFbdSection(containersPaneViewModel.ProjectContainerViewModel);
                    }
                    else
                    {
                        // The lambda reads ProjectContainerViewModel when it runs, after the
                        // containers load, not at the moment it is stored. Assigning replaces any
                        // earlier callback.
                        containersPaneViewModel.OnContainersLoadedCallBack = () =>
                        {
                            CreateFbdSection(containersPaneViewModel.ProjectContainerViewModel);
                        };
                    }
                }

                // Unsubscribes whether or not the dialog was shown, so later LoadDataFinished
                // events on this view do not reach this handler.
                view.LoadDataFinished -= OnAssignmentEditorLoadDataFinished;
            }
        }

        /// <summary>
        /// Override method to identify Objects
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // Other target types, such as TagsViewModel, get their enabled state from
            // base.CanExecute.
            if (Target is ProjectContainerViewModel || Target is TagContainerViewModel || Target is VjcContainersViewModel)
                return true;
            else
            {
                return base.CanExecute();
            }
        }
    }
}
