/*
 * Unassigns the selected project facets inside one transaction record, after locking the parent
 * project of the first facet's container. After each Unassign call, a facet is sorted by its
 * resulting generation state. A non-generated facet adds its instance to one client notification,
 * once per instance key; the container of any other facet is collected for the returned result.
 * After the notification is sent, every touched container and then the project recompute their
 * progress state.
 */
using System;
using System.Collections.Generic;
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
    /// Unassign command is to unassign the assigned instances
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class Unassign : VirtualizedFacetSelectionCommand
    {
        /// <summary>
        /// Determines if this command can be executed
        /// </summary>
        /// <returns>True if the command can be executed</returns>
        public override bool CanExecute()
        {
            string cannotUnAssign;
            // All returns true for an empty selection, and false as soon as any facet reports it
            // cannot be unassigned.
            return FindSelectedFacets().SelectedFacets.All(item => item.CanUnassign(out cannotUnAssign));
        }

        public override Result Execute()
        {
            var selectedFacets = FindSelectedFacets();

            List<Container> containers = new List<Container>();
            var isMultiSelect = selectedFacets.IsMultiSelect;
            var allSelectedFacets = selectedFacets.SelectedFacets;

            // First throws on an empty selection. The lock, the record's entity type and the final
            // project progress update all use only this first facet's container and its project.
            Container container = ((ProjectFacet)allSelectedFacets.First()).Parent;
            container.ParentProject.LockForModification(container.ParentProject.Identifier);

            string name = container.ParentProject.EntityType;
            using (var record = new TransactionRecord(
                                                   "Unassign",
                                                   isMultiSelect ? "Multiple Entities" : "Facet",
                                                   string.Format(
                                                       CultureInfo.InvariantCulture,
                                                       "{0} {1}",
                                                       "Facet",
                                                       "Unassign"),
                                                       name,
                                                       false))
            {
                // It is filled during the loop and handed to NotifyClient once, after the record
                // is marked complete; its ProjectKey comes from the first selected facet.
                ProjectAssignedInstanceNotifications notification =
                    new ProjectAssignedInstanceNotifications
                    {
                        ProjectKey =
                            allSelectedFacets
                                .First()
                                .ProjectKey,
                        IsToAll
                        = true,
                        DispatchImmediately
                         = false,
                        System
                        = SvcExecutionContext.Current.DataProvider.Database
                    };

                // Deduplicates instance keys: three non-generated facets of instance 7 add a
                // single InstanceNotification for 7.
                HashSet<long> notifiedInstance = new HashSet<long>();
                List<Container> associatedContainerList = new List<Container>();

                foreach (IFacetState facetState in allSelectedFacets)
                {
                    facetState.Unassign();
                    // GenerationState is read after Unassign, so it reflects the state Unassign
                    // left behind.
                    if (facetState.GenerationState == GenerationState.NonGenerated)
                    {
                        if (!notifiedInstance.Contains(facetState.InstanceKey))
                        {
                            notification.Instances.Add(new InstanceNotification { InstanceKey = facetState.InstanceKey });
                            notifiedInstance.Add(facetState.InstanceKey);
                        }
                    }

                    Container currContainer = ((ProjectFacet)facetState).Parent;

                    // Every touched container is kept once, whatever its state, so each one
                    // recomputes its progress exactly once below.
                    if (!associatedContainerList.Contains(currContainer))
                    {
                        associatedContainerList.Add(currContainer);
                    }

                    // Only containers of facets that are not non-generated after Unassign go into
                    // the returned list, again once each.
                    if (facetState.GenerationState != GenerationState.NonGenerated)
                    {
                        if (!containers.Contains(currContainer))
                        {
                            containers.Add(currContainer);
                        }
                    }
                }

                // Marking the record complete happens before notifying clients and updating
                // progress states, all inside the using block.
                record.Complete = true;

                SvcExecutionContext.Current.NotifyClient(notification, true);

                // Update corresponding container Progress State
                foreach (Container container1 in associatedContainerList)
                {
                    // ..because UnassignAndUnLink can be called by several child containers
                    container1.UpdateContainerProgressState(null);
                }

                // Update corresponding project Progress State
                container.ParentProject.UpdateProgressState(null);

                // The result lists the containers that still hold facets in a non-NonGenerated
                // state, not every container touched.
                ResultObjectList<Container> containersResult = new ResultObjectList<Container> { Result = containers, IsSuccess = true };
                return containersResult;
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
