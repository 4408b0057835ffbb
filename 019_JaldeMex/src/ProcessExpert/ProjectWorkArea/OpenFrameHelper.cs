/*
 * Opens the project explorer and the assignment editor as view frames. Each method builds
 * FrameCreationParameters with a factory lambda for the view model and asks a work area to open
 * the frame. It then marks the frame non-closable if it has no content or is not loaded, and sets
 * an icon key. The assignment editor also gets its filters list and is locked for viewing on its
 * project.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public static class OpenFrameHelper
    {
        public static IViewFrame OpenProjectExplorer(Systems.PeSystem system, IWorkArea area)
        {
            // The frame is keyed by the system's namespace and key, and the view model is passed
            // as a factory lambda rather than as an instance.
            var frameCreationParameters = new FrameCreationParameters(
                system.Namespace,
                "Project",
                "ProjectExplorer",
                typeof (ProjectExplorerViewModel),
                system.Key,
                () => new ProjectExplorerViewModel(system))
            {
                SiblingFrames = new List<string>
                {
                    "LinkEditor",
                    "ApplicationExplorer",
                    "TopologyExplorer"
                }
            };
            IViewFrame viewFrame = area.OpenFrame(frameCreationParameters);

            // A frame without content, or one that has not loaded, cannot be closed by the user.
            if (viewFrame.Content == null || !viewFrame.IsLoaded)
            {
                viewFrame.IsClosable = false;
            }

            // The title is set only when the frame has content.
            if (viewFrame.Content != null)
            {
                viewFrame.Content.Title = system.Identifier;
            }
            viewFrame.IconResourceKey = "Project";
            viewFrame.IsGcForced = true;
            return viewFrame;
        }

        public static IViewFrame OpenAssignmentEditor(ProjectViewModel projectViewModel,  List<string> filtersList = null)
        {
            // The frame key is the project's key, and the filters list reaches the new view model
            // through the factory.
            var frameCreationParameters = new FrameCreationParameters(projectViewModel.Frame.System,
                "Project",
                "AssignmentEditor",
                typeof(AssignmentEditorViewModel),
                projectViewModel.ProjectInformation.Project.Key,
                () => new AssignmentEditorViewModel(projectViewModel.ProjectInformation, projectViewModel) { FiltersList = filtersList });
            IViewFrame viewFrame;

            IWorkspace innerWorkSpace = projectViewModel.GetInnerWorkSpace();
            // The editor opens in the work area that owns the currently active inner frame. With
            // no active frame, it falls back to the workspace's first or default work area.
            IViewFrame activeFrame = innerWorkSpace.AllFrames.FirstOrDefault(x => x.IsActive);
            if (activeFrame != null)
            {
                viewFrame = activeFrame.Owner.OpenFrame(frameCreationParameters);
            }
            else
            {
                viewFrame = innerWorkSpace.FirstOrDefaultWorkArea.OpenFrame(frameCreationParameters);
            }
            // If the content is not an AssignmentEditorViewModel, the cast gives null and the
            // filter steps are skipped. FilterChanged is reset to false and set to true only when
            // a containers pane exists to take the filters list, which may itself be null.
            var viewModel = viewFrame.Content as AssignmentEditorViewModel;
            if (viewModel != null)
            {
                viewModel.FilterChanged = false;
                ContainersPaneViewModel containerPaneViewModel = viewModel.ContainerPaneViewModel;
                if (containerPaneViewModel != null)
                {
                    containerPaneViewModel.FiltersList = filtersList;
                    viewModel.FilterChanged = true;
                }
            }

            viewFrame.LockForViewing(projectViewModel.ProjectInformation.Project, ProjectTextResources.AssignmentEditorLock);

            // Unlike the explorer case, the project's own frame is also made non-closable here,
            // not just the editor frame.
            if (viewFrame.Content == null || !viewFrame.IsLoaded)
            {
                viewFrame.IsClosable = false;
                projectViewModel.Frame.IsClosable = false;
            }

            viewFrame.IconResourceKey = "AssignmentExplorerIcon";

            return viewFrame;
        }
    }
}
