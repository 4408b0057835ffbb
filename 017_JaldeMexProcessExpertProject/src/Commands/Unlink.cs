/*
 * Unlinks the selected project facets inside one transaction record, after locking the parent
 * project. The affected container then recomputes its progress state.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Helper;

using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Project.Notifications;

using JaldeMex.ProcessExpert.Instantiation.Notifications;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// Unlink is used to unlink shallow or deep assigments.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class Unlink : VirtualizedFacetSelectionCommand
    {
        /// <summary>
        /// Determines if this command can be executed
        /// </summary>
        /// <returns>True if the command can be executed</returns>
        public override bool CanExecute()
        {
            string cannotUnlink;
            // All returns true for an empty selection, and false if any selected facet reports it
            // cannot be unlinked.
            return FindSelectedFacets().SelectedFacets.All(item => item.CanUnlink(out cannotUnlink));
        }

        /// <summary>
        /// Executes the current command
        /// </summary>
        /// <returns>Results of the command execution</returns>
        public override Result Execute()
        {
            var selectedFacets = FindSelectedFacets();

            var isMultiSelect = selectedFacets.IsMultiSelect;
            var allSelectedFacets = selectedFacets.SelectedFacets;

            // The container comes from the first entry of AllTargets, not from the resolved facet
            // selection. First throws if AllTargets is empty, and this container's project is the
            // one locked and named in the record.
            Container container = ((ProjectFacet)AllTargets.First()).Parent;
            container.ParentProject.LockForModification(container.ParentProject.Identifier);

            string name = container.ParentProject.EntityType;

            using (var record = new TransactionRecord(
                                                "Unlink",
                                                isMultiSelect ? "Multiple Entities" : "Facet",
                                                string.Format(
                                                    CultureInfo.InvariantCulture,
                                                    "{0} {1}",
                                                    "Facet",
                                                    "Unlink"),
                                                name,
                                                false))
            {
                foreach (IFacetState facetState in allSelectedFacets)
                {
                    // Every facet in the resolved selection is unlinked, including those found
                    // through select-all.
                    facetState.Unlink();
                }

                // The record is marked complete before progress is updated.
                record.Complete = true;
                // Only the container taken from AllTargets recomputes its progress, even when the
                // selected facets span several containers.
                container.UpdateProgressState(null);
                // A plain success result; unlike Unassign, no container list or client
                // notification is produced.
                return new Result { IsSuccess = true };
            }

        }

        #region Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
        }

        #endregion Methods
    }
}
