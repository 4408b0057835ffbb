/*
 * Regenerates several containers of one project in a single operation while holding the project's
 * synchronization lock until the transaction ends. It labels the transaction record from the
 * targets' entity types and passes all targets to the project's multi-container regeneration. It
 * then maps the generation result onto the record, the audit log and IsSuccess.
 */
namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Project.Interfaces;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class RegenerateMultiContainers : JaldeMex.ProcessExpert.FoundationEssentials.Commands.StaticMultitargetCommand
    {
        /// <summary>
        /// Gets or sets the project key.
        /// </summary>
        /// <value>The project key.</value>
        [DataMember]
        public long ProjectKey { get; set; }

        /// <summary>
        /// Gets or sets the container key.
        /// </summary>
        /// <value>The container key.</value>
        [DataMember]
        public long ContainerKey { get; set; }

        #region Overriden Methods
        /// <summary>
        /// Determines whether [can execute].
        /// </summary>
        /// <returns><c>true</c> if this instance [can execute]; otherwise, <c>false</c>.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>Result.</returns>
        public override Result Execute()
        {
            // Entered here and exited by the callback registered next, which runs at transaction
            // end, so the lock spans the whole transaction rather than just this method.
            System.Threading.Monitor.Enter(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
            SvcExecutionContext.Current.ExecuteOnTransactionEnd((Action)(() =>
            {
                System.Threading.Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
            }));

            GenerationResult result = null;
            // The project, not each container, performs the regeneration, and the cast below
            // throws unless it implements the multi-container interface; the container from
            // ContainerKey only supplies the entity type for the labels.
            Project project = SvcExecutionContext.Current.DataProvider.Open<Project>(this.ProjectKey);
            Container container = SvcExecutionContext.Current.DataProvider.Open<Container>(this.ContainerKey);

            // True only when every target shares one entity type; for example, three targets all
            // of type T give "Multiple Ts" and the ReGenerate constant followed by "Ts", while
            // mixed types, or no targets at all, give "Multiple Containers".
            bool isSameEntity = AllTargets.Cast<Container>().Select(a => a.EntityType).Distinct().Count() == 1;
            string name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Multiple {0}s", isSameEntity ? container.EntityType : "Container");
            string operationId = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}s", GlobalConstants.ReGenerate, isSameEntity ? container.EntityType : "Container");
            string entityTypeForNotification = isSameEntity ? container.EntityType : "Container";

            using (TransactionRecord record = new TransactionRecord(GlobalConstants.ReGenerate, name, operationId, entityTypeForNotification, true))
            {
                // Every target must be a Container; the cast already throws during the entity-type
                // check above if one is not.
                IList<Container> listOfContainers = AllTargets.Cast<Container>().ToList();
                result = ((IMultiContainerReGeneratable)project).RegenerateContainers(listOfContainers);
                // Warnings mark the record, while analyze errors are logged as an audit failure
                // instead; when both flags are set, only the warning branch runs.
                if (result.CompletedWithWarnings)
                {
                    record.CompleteWithWarnings = true;
                }
                else if (result.CompletedWithAnalyzeErrors)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Completed with analyze errors");
                }

                record.Complete = true;
                // IsSuccess is true even after analyze errors, which are reported only through
                // the audit provider; it is false after other errors.
                result.IsSuccess = !result.CompletedWithErrors;
                return result;
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = GlobalConstants.ReGenerate;
        }
        #endregion Overriden Methods
    }
}
