/*
 * Copy command for facet rows in the tree list. It collects the instance behind every selected
 * facet, removes duplicates, and passes them to the application manager extension along with the
 * frame of the primary target. CanExecute blocks the copy if any selected facet has the state
 * UsedByOtherElement. Visibility depends only on the primary target's CanCopy flag.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Extensions;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using Instantiation;
    using InstantiationWorkArea.EditInstance;
    using Project;
    using Resources;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.EditInstance;

    /// <summary>
    /// Command for copying instances
    /// </summary>
    [CommandBinding(typeof(ProjectFacetViewModel), CommandTriggers.UserNonIterating, CommandInvokingEnvironments.TreeList, "AssignmentEditor", SharedBehaviorGroup = "Copy", DisplayCategory = 2, DisplayOrder = 4)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.C)]
    public class CopyFacets : StaticMultitargetCommand
    {
        /// <summary>
        /// Checks whether the command can be executed
        /// </summary>
        /// <returns>boolean that indicates whether the command can be executed</returns>
        public override bool CanExecute()
        {
            // All returns true on an empty sequence, so the command counts as executable when no
            // target is a facet view model.
            return this.AllTargets.OfType<ProjectFacetViewModel>().All(facet => facet.AssignmentState != AssignmentState.UsedByOtherElement);
        }

        /// <summary>
        /// Executes the copy command
        /// </summary>
        /// <returns>result from copying instances</returns>
        public override Result Execute()
        {
            var instances = new List<object>();
            foreach (ProjectFacetViewModel fvm in this.AllTargets.OfType<ProjectFacetViewModel>())
            {
                // Several facets can belong to the same instance, so duplicates are possible here;
                // Distinct removes them before the copy call.
                instances.Add((fvm.Model as ProjectFacet).InstanceFacet.Instance);
            }

            // The null-conditional leaves frame null when the primary Target is not a facet view
            // model, instead of throwing.
            IViewFrame frame = (this.Target as ProjectFacetViewModel)?.Frame;
            (ClientContext.Instance.Host.AppExtension.GetExtensions().FirstOrDefault(ext => ext is IApplicationManagerExtension) as IApplicationManagerExtension).CopyInstances(instances.Distinct().ToList(), frame);

            // Success is reported without inspecting any outcome of the CopyInstances call.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Initializes this instance
        /// </summary>
        public override void Initialize()
        {
            // The display name and the additional info use the same resource text.
            this.DisplayName = ProjectTextResources.CopyInstances;
            this.AdditionalInfo = ProjectTextResources.CopyInstances;
            this.IconResourceKey = "IxCopy";
        }

        /// <summary>
        /// Validate the visibiliy
        /// </summary>
        public override void ValidateVisibility()
        {
            // Only the primary Target decides visibility, while CanExecute checks every target.
            // The entry can therefore be visible but disabled.
            var facetViewModel = this.Target as ProjectFacetViewModel;
            this.IsVisible = facetViewModel.CanCopy;
        }
    }
}
