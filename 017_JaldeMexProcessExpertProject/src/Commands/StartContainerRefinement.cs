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
    /// Base command which in charge of opening Container Refinement Screen
    /// </summary>  
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public abstract class StartContainerRefinement : StaticTargetCommand
    {
        #region Methods

        /// <summary>
        /// Execute start of Container Refinement
        /// </summary>
        /// <returns> Result of start action </returns>
        protected abstract Result StartRefinement();

        /// <summary>
        /// Gets or sets Project Key
        /// </summary>
        [DataMember]
        public long ProjectKey {get; set; }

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
            // Same per-project monitor as SaveContainerRefinement and Assign, so starting a
            // refinement waits for any save or assignment running in the same project.
            System.Threading.Monitor.Enter(
            SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));

            // Exit is deferred to transaction end, so the lock covers StartRefinement and the rest
            // of the transaction, not just this method.
            SvcExecutionContext.Current.ExecuteOnTransactionEnd(() =>
{
    System.Threading.Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
});
            // The derived class does the actual opening while the project lock is held.
            return StartRefinement();
        }      

        /// <summary>
        /// Test if the can be executed
        /// </summary>
        /// <returns> True or False </returns>
        public override bool CanExecute()
        {
            // Always enabled; any refusal must come from StartRefinement's result.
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
