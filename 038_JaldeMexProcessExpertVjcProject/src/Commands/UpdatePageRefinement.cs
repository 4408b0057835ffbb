using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to update the changes to a page as a result of refinement.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class UpdatePageRefinement : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the key of the Project.
        /// </summary>
        [DataMember]
        public long ProjectKey { get; set; }

        /// <summary>
        /// Gets or sets the key of the Container.
        /// </summary>
        [DataMember]
        public long ContainerKey { get; set; }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Update the changes to Page as a result of refinement.
        /// </summary>
        public override FoundationEssentials.DataContracts.Result Execute()
        {
            // Lock on the project's synchronization root, so refinement updates for pages of one
            // project run one at a time.
            System.Threading.Monitor.Enter(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
            // The lock is released only when the transaction ends, not when this method returns,
            // so it covers the whole transaction. Both calls must ask for the root with the same
            // ProjectKey, or Exit would not match Enter.
            SvcExecutionContext.Current.ExecuteOnTransactionEnd(() => System.Threading.Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey)));

            // Only ContainerKey selects the page; ProjectKey is used for locking alone.
            var container = SvcExecutionContext.Current.DataProvider.Open<Page>(ContainerKey);
            // The update either completes, and the command reports success, or throws.
            container.UpdateRefinement();
            return new FoundationEssentials.DataContracts.Result() { IsSuccess = true };
        }

        /// <summary>
        /// Get all the parametrs required for this command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
