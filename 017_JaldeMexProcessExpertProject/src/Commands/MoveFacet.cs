/*
 * Moves a set of facets from one container into another when they are dropped or moved in the
 * navigation pane or client. Execute locks both containers for modification and takes the
 * project's synchronization lock until the transaction ends. It then hands the move to the source
 * container and turns the returned transaction record into a result.
 */
namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Core;
    using Core.Helper;
    using Data;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;

    /// <summary>
    /// Facet move to target container
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    [CommandBinding(typeof(Container), CommandTriggers.FacetDrop | CommandTriggers.Move, CommandInvokingEnvironments.NavigationPane | CommandInvokingEnvironments.Client, "Project")]
    public class MoveFacet : StaticTargetCommandWithArgs
    {
        #region IValidCommand Members

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // The enabled state is computed once, at initialization, from the argument type.
            this.IsEnabled = this.CanExecute();
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns><c>true</c> if the arguments are move facet arguments; otherwise, <c>false</c>.</returns>
        public override bool CanExecute()
        {
            return this.Arguments is MoveFacetArgs;
        }

        /// <summary>
        /// Executes this instance in a modal fashion.
        /// </summary>
        public override Result Execute()
        {
            // The result starts as a failure, so wrong arguments, a null container, an empty facet
            // list or a null record all report IsSuccess false.
            Result result = new Result() { IsSuccess = false };
            MoveFacetArgs args = this.Arguments as MoveFacetArgs;
            if (args != null)
            {
                Container sourceContainer = SvcExecutionContext.Current.DataProvider.Open<Container>(args.SourceContainerKey);
                Container targetContainer = SvcExecutionContext.Current.DataProvider.Open<Container>(args.TargetContainerKey);

                if (sourceContainer != null)
                {
                    sourceContainer.LockForModification(sourceContainer.Identifier);
                }

                if (targetContainer != null)
                {
                    targetContainer.LockForModification(targetContainer.Identifier);
                }

                // The project-wide lock is released by a callback at transaction end, not at
                // method exit, so it covers the whole transaction.
                System.Threading.Monitor.Enter(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(args.ProjectKey));
                SvcExecutionContext.Current.ExecuteOnTransactionEnd((Action)(() =>
                {
                    System.Threading.Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(args.ProjectKey));
                }));

                TransactionRecord transaction = null;
                if (sourceContainer != null && targetContainer != null && args.SourceFacets.Any())
                {
                    transaction = sourceContainer.MoveFacetToTargetContainer(args.SourceFacets, targetContainer);
                }

                if (transaction != null)
                {
                    // For example, a record with CompleteWithWarnings true but Complete false is
                    // first marked successful, then reset to failure below; success finally
                    // matches Complete alone.
                    if (transaction.CompleteWithWarnings || transaction.Complete)
                    {
                        result.IsSuccess = true;
                    }

                    if (!transaction.Complete)
                    {
                        result.IsSuccess = false;
                        SvcExecutionContext.Current.AuditProvider.Failed(ObjectStateResource.NotSuccessful);
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
