/*
 * Binds the shared Generate command to seven node types in the project explorer and the assignment
 * editor. Only the containers node is handled differently. In Initialize it gets the generic
 * Generate label and an inner project-level Generate command that targets the model of its parent
 * project. Every other bound node type falls through to the base Initialize.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;

// ReSharper disable once CheckNamespace - Namespace must stay because Vjc project shares the plugin component id with non vjc project.
namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to generate the current vjc core or the project tree item.
    /// </summary>
    [CommandBinding(typeof(VjcPagesViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 1, DisplayOrder = 2)]
    [CommandBinding(typeof(AssignmentEditor.ProjectContainerViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.AssignmentEditor, DisplayCategory = 1, DisplayOrder = 3)]
    [CommandBinding(typeof(ServicesViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 2, DisplayOrder = 6)]
    [CommandBinding(typeof(ClusterViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 1, DisplayOrder = 3)]
    [CommandBinding(typeof(VjcContainersViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 2, DisplayOrder = 3)]
    [CommandBinding(typeof(TagsViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 1, DisplayOrder = 3)]
    [CommandBinding(typeof(VjcProjectViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 1, DisplayOrder = 3)]
    public class VjcGenerate : Generate
    {
        /// <summary>
        /// Obtain the command.
        /// </summary>
        public override void Initialize()
        {
            // This is a type test by "as". Any target that is not a containers node leaves the
            // variable null and takes the base path.
            var viewModelVjc = Target as VjcContainersViewModel;
            if (viewModelVjc != null)
            {
                this.DisplayName = ProjectTextResources.Generate;
                var coreViewModel = viewModelVjc.Parent as ProjectViewModel;
                // The inner command is given the parent project's model, not the containers node,
                // so the generate action runs against the owning project.
                this.InnerCommand = new ProcessExpert.Project.Commands.Generate { Target = coreViewModel.Model };
            }
            else
            {
                // This covers the pages, project container, services, cluster, tags and project
                // nodes listed in the bindings above.
                base.Initialize();
            }
        }
    }
}
