using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// Base command to save Container Refinement screen
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public abstract class SaveContainerRefinement : StaticTargetCommand
    {
        #region Methods

        /// <summary>
        /// Execute save of Container Refinement
        /// </summary>
        /// <returns> Result of save action </returns>
        protected abstract Result SaveRefinement();

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets or sets Project Key
        /// </summary>
        [DataMember]
        public long ProjectKey { get; set; }

        /// <summary>
        /// Gets or sets Container Key
        /// </summary>
        [DataMember]
        public long ContainerKey { get; set; }

        #endregion

        /// <summary>
        /// Execute the current command
        /// </summary>
        /// <returns>Results of the command execution which contains a Result Object Collection</returns>
        public override Result Execute()
        {
            // The monitor is keyed on ProjectKey, not ContainerKey, so refinement saves for any
            // container in the same project run one at a time, and also wait behind Assign and
            // StartContainerRefinement holding the same root.
            System.Threading.Monitor.Enter(
            SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));

            // The lock is released only when the service transaction ends, so it stays held
            // through SaveRefinement and any later work in that transaction.
            SvcExecutionContext.Current.ExecuteOnTransactionEnd(() =>
{
    System.Threading.Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
});
            // If SaveRefinement throws, the lock is still released by the callback registered
            // above, as long as the transaction end runs.
            return SaveRefinement();
        }

        /// <summary>
        /// Test if the current command can be executed
        /// </summary>
        /// <returns>True, the command can always be executed</returns>
        public override bool CanExecute()
        {
            // No state is checked here; derived classes decide in SaveRefinement whether saving
            // succeeds.
            return true;
        }

        /// <summary>
        /// The initialization method.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
