/*
 * Assigns each container chosen in ContainerSelectionInformation to the VjcProject target and
 * reports the outcome in a CalculateContainerNameResult. Execute locks the project, creates the
 * result and hands both to ExecuteAssignment. ExecuteAssignment opens one TransactionRecord per
 * selected container and calls AssignInstance to run project.Assign and fill in the record. It
 * then notifies the project, refreshes the matching tag's progress state and then the project's,
 * and sets the result flags and audit entry from the record. The assigned-instance list is shared
 * by every iteration, and the result flags are rewritten for each container.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Project.Helper;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{    
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type CheckConsistency.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class AssignBasedOnContainerNamePreference : StaticTargetCommand
    {
        /// <summary>
        /// Serialized input whose SelectedContainerInformation is walked by ExecuteAssignment, so
        /// it must be set before Execute runs.
        /// </summary>
        [DataMember]
        public ContainerSelectionInformation ContainerSelectionInformation { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {

        }

        public override Result Execute()
        {

            VjcProject targetProject = Target as VjcProject;
            targetProject.LockForModification(targetProject.Identifier);
            // The summary is created up front so ExecuteAssignment can write Message and
            // CompletedWithWarnings straight away; with no selected containers the result comes
            // back with IsSuccess at its default.
            CalculateContainerNameResult calculateNameResult = new CalculateContainerNameResult
            {
                Result = new ResultSummary()
            };

            ExecuteAssignment(calculateNameResult, ContainerSelectionInformation, targetProject);

            return calculateNameResult;
        }

        private static void ExecuteAssignment(CalculateContainerNameResult calculateNameResult, ContainerSelectionInformation containerSelection, VjcProject project)
        {
            List<Instance> assignedInstances = new List<Instance>();

            // IsSuccess is overwritten for every container, so after the loop it reflects the last
            // one, while the warning message and flag stay set once any container sets them.
            foreach (var containerInformation in containerSelection.SelectedContainerInformation)
            {
                string name = "Multiple Entities";

                // The record is keyed by the container identifier and disposed at the end of each
                // iteration, so every container gets its own record.
                using (TransactionRecord record = new TransactionRecord("Assign", name, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Facet", "Assign")
                       , containerInformation.Identifier, false))
                {
                    // Passing false sends a null facet list to project.Assign, leaving facet
                    // selection to the project.
                    AssignInstance(project, containerInformation, record, assignedInstances, false);

                    project.NotifyAssignedInstances(assignedInstances);

                    // The cluster is matched on the container's SelectedPathType and the tag on
                    // the container identifier; if either is missing the re-update is skipped.
                    Cluster cluster = project.Clusters.FirstOrDefault(i => i.Identifier == containerInformation.SelectedPathType);

                    if(cluster != null)
                    {
                        TagContainer tagContaner = cluster.Tags.FirstOrDefault(i => i.Identifier == containerInformation.Identifier);

                        if(tagContaner != null)
                        {
                            //Since project.NotifyAssignedInstances will update the progress state of Tag to be Complete,
                            //we need re-update the progress state of tagContainer based on TagState.
                            tagContaner.UpdateProgressState(tagContaner);
                        }
                    }

                    project.UpdateProgressState(null);

                    // These checks are independent, so a record that is complete with warnings
                    // also passes the check further down, which sets IsSuccess again and audits a
                    // success.
                    if (record.CompleteWithWarnings && record.Complete)
                    {
                        calculateNameResult.IsSuccess = true;
                        calculateNameResult.Result.Message = "Assignment is completed with warnings. Please refer to notification panel for more details.";
                        calculateNameResult.Result.CompletedWithWarnings = true;
                    }

                    if (!record.Complete)
                    {
                        calculateNameResult.IsSuccess = false;

                        SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                    }

                    if (record.Complete)
                    {
                        calculateNameResult.IsSuccess = true;
                        SvcExecutionContext.Current.AuditProvider.Success("Completed");
                    }
                }
            }
        }

        /// <summary>
        /// With isSkipFeedBack true, the container's own facets are passed to project.Assign;
        /// otherwise null is passed. Either way, the returned instances are appended to the
        /// caller's list and the helper then fills the record from the project.
        /// </summary>
        private static void AssignInstance(VjcProject project, ContainerInformation containerInformation, TransactionRecord record
                                           , List<Instance> assignedInstances, bool isSkipFeedBack)
        {
            List<InstanceFacet> facetList = new List<InstanceFacet>();

            if (isSkipFeedBack)
            {
                facetList.AddRange(containerInformation.Facets.ToList());
                assignedInstances.AddRange(project.Assign(facetList, containerInformation));
            }
            else
            {
                assignedInstances.AddRange(project.Assign(null, containerInformation));
            }

            CalculateContainerNameHelper.FillTransactionRecordDetails(project, record);
        }
    }
}
