namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using Core;
    using Core.Helper;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using Interfaces;

    /// <summary>
    /// Reassign - Reassigns each selected facet to the next language in the container’s “Program language list” property.
    /// Reassigning applies the next language in a closed loop progression.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class Reassign : VirtualizedFacetSelectionCommand
    {
        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        public override bool CanExecute()
        {
            // Enabled only when every selected facet can be reassigned; an empty selection passes.
            string reasonForFail;
            return this.FindSelectedFacets().SelectedFacets.All(item => item.CanReassign(out reasonForFail));
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        public override Result Execute()
        {
            FacetSelection selection = this.FindSelectedFacets();
            bool isMultiSelect = selection.IsMultiSelect;
            IList<IFacetState> facetStates = selection.SelectedFacets;
            // The first target's container drives the project lock and the progress reset for the
            // whole selection.
            Container container = ((ProjectFacet)this.AllTargets.First()).Parent;
            // The project lock precedes the per-container locks taken in the loop below.
            container.ParentProject.LockForModification(container.ParentProject.Identifier);
            string entityType = container.ParentProject.EntityType;
            using (TransactionRecord record = new TransactionRecord(GlobalConstants.Reassign, isMultiSelect ? GlobalConstants.MultipleEntities : GlobalConstants.Facet, string.Format(CultureInfo.InvariantCulture, "{0} {1}", GlobalConstants.Facet, GlobalConstants.Reassign), entityType, false))
            {
                foreach (IFacetState item in facetStates)
                {
                    ((ProjectFacet)item).Parent.LockForModification(Utils.GetIdentifier(item));
                    // Each call steps that facet to its next language; one failure stops the loop
                    // before Complete is set.
                    item.Reassign();
                }

                // Only the first target's container has its progress state cleared.
                container.UpdateProgressState(null);
                record.Complete = true;
                return new Result { IsSuccess = true };
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
