/*
 * Opens the assignment editor from three explorer nodes: the containers node, a tags node and a
 * pages node. Execute checks which of these the target is. From that it finds the owning project
 * view model and builds a list of relative path filters, then opens the editor and loads its data.
 * Initialize gives the pages node its own display name, and the other nodes keep the name set by
 * the base command.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;

// ReSharper disable once CheckNamespace - Namespace must stay because Vjc project shares the plugin component id with non vjc project.
namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to open the assignment editor of the diferents containers.
    /// </summary>
    [CommandBinding(typeof(VjcContainersViewModel), CommandTriggers.Menu | CommandTriggers.Shortcut | CommandTriggers.DoubleClick, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 0, DisplayOrder = 0)]
    [CommandBinding(typeof(TagsViewModel), CommandTriggers.Menu | CommandTriggers.Shortcut | CommandTriggers.DoubleClick, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 0, DisplayOrder = 0)]
    [CommandBinding(typeof(VjcPagesViewModel), CommandTriggers.Menu | CommandTriggers.Shortcut | CommandTriggers.DoubleClick, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 0, DisplayOrder = 0)]
    [KeyInputGestureBinding(KeyData.F6)]
    public class VjcContainersAssignFacetsCommand : AssignFacet
    {
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <returns>The result of the operation</returns>
        public override Result Execute()
        {
            List<string> additionalFilters = new List<string>();
            // The project stays null, and the filter list stays empty, when the target is none of
            // the three handled types.
            ProjectViewModel project = null;

            // The containers node adds no filters, so the editor opens with an empty filter list
            // for its parent project.
            if (Target is VjcContainersViewModel)
            {
                VjcContainersViewModel targetViewModel = Target as VjcContainersViewModel;
                project = targetViewModel.Parent as ProjectViewModel;
            }
            else if (Target is TagsViewModel)
            {
                TagsViewModel targetViewModel = Target as TagsViewModel;
                // Filters are backslash-separated paths relative to the project, starting at ".\"
                // for the project root.
                additionalFilters.Add(@".\");
                // Say the tags node's grandparent is "P" and its parent is "C". Then this adds
                // ".\P\C", and the next line adds ".\P\C\Tags", alongside the root ".\".
                additionalFilters.Add(@".\" + targetViewModel.Parent.Parent.Identifier + @"\" + targetViewModel.Parent.Identifier);
                additionalFilters.Add(@".\" + targetViewModel.Parent.Parent.Identifier + @"\" + targetViewModel.Parent.Identifier + @"\Tags");

                // A tags node sits two levels below the project, so the project is taken from the
                // grandparent.
                project = targetViewModel.Parent.Parent as ProjectViewModel;
            }
            else if (Target is VjcPagesViewModel)
            {
                VjcPagesViewModel targetViewModel = Target as VjcPagesViewModel;
                additionalFilters.Add(@".\");
                // For parent "P" this adds ".\P\Containers", next to the root filter ".\".
                additionalFilters.Add(@".\" + targetViewModel.Parent.Identifier + @"\Containers");
                project = targetViewModel.Parent as ProjectViewModel;
            }

            // Opening the editor and loading its data are separate steps. LoadData is called on
            // the editor that the helper returns.
            OpenFrameHelper.OpenAssignmentEditor(project, additionalFilters).LoadData();
            return new Result{IsSuccess = true};
        }

        /// <summary>
        /// Initialize the CMD command.
        /// </summary>
        public override void Initialize()
        {
            // Only the pages node gets its own label. The containers and tags nodes keep the label
            // set by the base AssignFacet command.
            if (Target is VjcPagesViewModel)
            {
                DisplayName = VjcTextResources.ViewPages;
            }
            else
            {
                base.Initialize();
            }
        }
    }
}
