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
    /// Relink - ReEvaluates the expression in each selected facet, resulting in new references to the symbol of which it has symbolic references.
    /// Relinking re-applies language assignment algorithms, updates symbol references, and re-generates a symbol if the symbol is being created by the reference expressions.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class Relink : VirtualizedFacetSelectionCommand
    {
        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        public override bool CanExecute()
        {
            // Enabled only when every selected facet can be relinked; an empty selection is
            // enabled because All is true.
            string reasonForFail;
            return this.FindSelectedFacets().SelectedFacets.All(item => item.CanRelink(out reasonForFail));
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        public override Result Execute()
        {
            FacetSelection selection = this.FindSelectedFacets();
            bool isMultiSelect = selection.IsMultiSelect;
            IList<IFacetState> facetStates = selection.SelectedFacets;
            // The first target's container stands for the whole selection when locking the project
            // and clearing progress.
            Container container = ((ProjectFacet)this.AllTargets.First()).Parent;
            // The project is locked first, then each facet's container inside the loop, so every
            // container touched is locked before any relink.
            container.ParentProject.LockForModification(container.ParentProject.Identifier);
            string entityType = container.ParentProject.EntityType;
            using (TransactionRecord record = new TransactionRecord(GlobalConstants.Relink, isMultiSelect ? GlobalConstants.MultipleEntities : GlobalConstants.Facet, string.Format(CultureInfo.InvariantCulture, "{0} {1}", GlobalConstants.Facet, GlobalConstants.Relink), entityType, false))
            {
                foreach (IFacetState item in facetStates)
                {
                    ((ProjectFacet)item).Parent.LockForModification(Utils.GetIdentifier(item));
                    // Facets are relinked in selection order; an exception ends the loop and the
                    // record is not completed.
                    item.Relink();
                }

                // Progress is cleared only on the first target's container, not on every container
                // touched.
                container.UpdateProgressState(null);
                record.Complete = true;
                return new FoundationEssentials.DataContracts.Result { IsSuccess = true };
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
