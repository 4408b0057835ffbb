namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Project.Interfaces;

    /// <summary>
    /// Generate container command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class GenerateContainer : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is auto assignment.
        /// </summary>
        /// <value><c>true</c> if this instance is auto assignment; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsAutoAssignment { get; set; }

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
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns><c>true</c> if this instance can execute; otherwise, <c>false</c>.</returns>
        public override bool CanExecute()
        {
            return true; // no validation
        }

        /// <summary>
        /// Executes the specified container.
        /// </summary>
        /// <returns>Result.</returns>
        public override Result Execute()
        {
            // Same per-project lock as regeneration, so generate and regenerate on one project
            // never run at the same time.
            System.Threading.Monitor.Enter(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(this.ProjectKey));
            SvcExecutionContext.Current.ExecuteOnTransactionEnd((Action)(() =>
            {
                System.Threading.Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
            }));

            Container container = SvcExecutionContext.Current.DataProvider.Open<Container>(this.ContainerKey);
            // The auto-assignment flag is written on the parent project, not the container, before
            // generation reads it.
            container.ParentProject.IsAutoAssignment = this.IsAutoAssignment;

            using (TransactionRecord record = new TransactionRecord(GlobalConstants.Generate, container.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", GlobalConstants.Generate, container.EntityType), container.EntityType, true))
            {
                // Generation is called with true; GenerationResult flags drive the audit state
                // below.
                GenerationResult result = ((IGeneratable)container).Generate(true);
                if (result.CompletedWithWarnings)
                {
                    record.CompleteWithWarnings = true;
                }
                else if (result.CompletedWithAnalyzeErrors)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Completed with analyze errors");
                }

                // A Warning validity status after generation leaves "Completed with analyze
                // errors" as the progress state; any other status clears it.
                container.UpdateProgressState(container.ValidityStatus == ValidityStatusType.Warning ? "Completed with analyze errors" : null);
                record.Complete = true;
                // Success is reported even with analyze errors; they surface only in audit and
                // progress state.
                result.IsSuccess = true;
                return result;
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = GlobalConstants.Generate;
        }
        #endregion Overriden Methods
    }
}
