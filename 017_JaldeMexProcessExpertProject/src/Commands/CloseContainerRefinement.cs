/*
 * Abstract command that serializes refinement shutdown per project. Execute takes a monitor on the
 * project's container synchronization root, registers its release for the end of the current
 * transaction, and only then calls the derived StopRefinement. The lock is therefore held for the
 * rest of the transaction, not just during this call.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Threading;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public abstract class CloseContainerRefinement : StaticTargetCommand
    {
        [DataMember]
        public long ProjectKey { get; set; }

        [DataMember]
        public long ContainerKey { get; set; }

        /// <summary>
        /// Runs while the project-level monitor is held; its result becomes the result of Execute.
        /// </summary>
        protected abstract Result StopRefinement();

        public override Result Execute()
        {
            // Exit is registered separately and looks the root up again by ProjectKey, so it only
            // releases this lock if that lookup returns the same object Enter received.
            Monitor.Enter(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
            SvcExecutionContext.Current.ExecuteOnTransactionEnd(
                () => Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey)));

            // Any exception from StopRefinement still leaves the release to the transaction-end
            // callback registered above.
            return StopRefinement();
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            //Do nothing
        }
    }
}
