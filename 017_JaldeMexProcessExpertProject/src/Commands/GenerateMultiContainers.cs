/*
 * Generates containers for all selected targets under a per-project monitor that is released when
 * the transaction ends. It opens the project and sets its auto-assignment flag, builds
 * notification labels from the entity type of the container opened by ContainerKey, and runs
 * generation inside a TransactionRecord. The generation result determines whether the record
 * completes with warnings, whether an audit failure is written for analyze errors, and whether
 * success is reported.
 */
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project.Interfaces;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class GenerateMultiContainers : StaticMultitargetCommand
    {
        [DataMember]
        public bool IsAutoAssignment { get; set; }

        [DataMember]
        public long ProjectKey { get; set; }

        [DataMember]
        public long ContainerKey { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override FoundationEssentials.DataContracts.Result Execute()
        {
            // The monitor is held until transaction end, so generation for the same project waits
            // for any other holder of this root to finish.
            Monitor.Enter(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
            SvcExecutionContext.Current.ExecuteOnTransactionEnd(
                () => Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey)));

            GenerationResult generationResult = null;
            Project project = SvcExecutionContext.Current.DataProvider.Open<Project>(ProjectKey);
            // Set before GenerateContainers runs, so generation sees the requested auto-assignment
            // mode.
            project.IsAutoAssignment = IsAutoAssignment;

            Container targetContainer = SvcExecutionContext.Current.DataProvider.Open<Container>(ContainerKey);

            // True only when every target shares one EntityType; then labels use that type,
            // otherwise the word Container.
            bool isSelectionOfSameType = AllTargets.Cast<Container>().Select(c => c.EntityType).Distinct().Count() == 1;

            var headerText = string.Format(CultureInfo.InvariantCulture, "Multiple {0}s", isSelectionOfSameType ? targetContainer.EntityType : "Container");
            // Always plural, unlike the delete command: one Pump target gives Generate Pumps with
            // header Multiple Pumps.
            var notificationParentRowLabel = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Generate", (isSelectionOfSameType ? targetContainer.EntityType : "Container") + "s");
            var partentRowEntityType = isSelectionOfSameType ? targetContainer.EntityType : "Container";

            using (var transactionRecord = new TransactionRecord("Generate", headerText, notificationParentRowLabel, partentRowEntityType, true))
            {
                // All targets go in one call as a list of containers, together with false as the
                // second argument.
                generationResult = ((IMultiContainerGeneratable)project).GenerateContainers(AllTargets.Cast<Container>().ToList(), false);
                // Warnings take priority: if both warnings and analyze errors are set, only the
                // warning branch runs and no audit failure is written.
                if (generationResult.CompletedWithWarnings)
                {
                    transactionRecord.CompleteWithWarnings = true;
                }
                else if (generationResult.CompletedWithAnalyzeErrors)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Completed with analyze errors");
                }

                // Set only after generation returns, so an exception from GenerateContainers
                // leaves Complete unset when the record is disposed.
                transactionRecord.Complete = true;
                // Reported as success even after analysis errors, but not after other errors.
                // Callers must read CompletedWithAnalyzeErrors and ValidationResults to see them.
                generationResult.IsSuccess = !generationResult.CompletedWithErrors;
                return generationResult;
            }
        }

        public override void Initialize()
        {
            DisplayName = "Generate";
        }
    }
}
