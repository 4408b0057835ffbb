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
    /// Regenerate container command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class RegenerateContainer : StaticTargetCommand
    {

        /// <summary>
        /// Gets or sets the parent key.
        /// </summary>
        /// <value>The parent key.</value>
        [DataMember]
        public long ProjectKey { get; set; }

        /// <summary>
        /// Gets or sets the container key.
        /// </summary>
        /// <value>The container key.</value>
        [DataMember]
        public long ContainerKey { get; set; }

        #region Overridden Methods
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
            // Serializes generation per project; every container of the project shares this root,
            // keyed by ProjectKey.
            System.Threading.Monitor.Enter(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(this.ProjectKey));
            // The unlock runs when the transaction ends, so the lock covers commit, not only the
            // regeneration call.
            SvcExecutionContext.Current.ExecuteOnTransactionEnd((Action)(() =>
            {
                System.Threading.Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
            }));

            // Only ContainerKey is opened; ProjectKey serves only as the lock key and is expected
            // to own this container.
            Container container = SvcExecutionContext.Current.DataProvider.Open<Container>(this.ContainerKey);

            using (TransactionRecord record = new TransactionRecord(GlobalConstants.ReGenerate, container.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", GlobalConstants.ReGenerate, container.EntityType), container.EntityType, true))
            {
                GenerationResult result = ((IReGeneratable)container).Regenerate();
                // When both warnings and analyze errors are reported, only the warning state is
                // recorded.
                if (result.CompletedWithWarnings)
                {
                    record.CompleteWithWarnings = true;
                }
                else if (result.CompletedWithAnalyzeErrors)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Completed with analyze errors");
                }

                // Progress state is always cleared, even after analyze errors.
                container.UpdateProgressState(null);
                record.Complete = true;
                // Success is reported regardless of warnings or analyze errors, but not after errors.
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
        #endregion Overridden Methods
    }
}
