using System;
using System.Threading;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.ServiceCommunication;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Transaction to execute and group longed running actions.
    /// </summary>
    public interface ITransaction
    {
        /// <summary>
        /// Communication service used to send the transaction's commands and queries.
        /// </summary>
        ICommunicationService CommunicationService { get; }
        
        /// <summary>
        /// Gets the cancellation token of this transaction.
        /// </summary>
        /// <value>The cancellation token.</value>
        CancellationToken CancellationToken { get; }

        /// <summary>
        /// Gets the id of this transaction.
        /// </summary>
        /// <value>The identifier.</value>
        Guid Id { get; }

        /// <summary>
        /// Executes the specified command.
        /// The command will be executed in the transaction's own cancellation token.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Command invocation object.</returns>
        /// <example>
        /// using (var transaction = view.Execute(new ExecuteCommand("MyCommand")))
        /// {
        ///     Task task = transaction.Task
        ///         .ContinueWith(task => { ... recieve the result ... } , TaskScheduler.FromCurrentSynchronizationContext());
        /// }
        /// </example>
        CommandInvocation Execute(CommandInfo command);

        /// <summary>
        /// Executes the specified query.
        /// The query will be executed in the transaction's own cancellation token.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns>Query invocation object.</returns>
        /// <example>
        /// using (var transaction = view.Execute(new ExecuteQuery("MyQuery")))
        /// {
        ///     Task task = transaction.Task
        ///         .ContinueWith(task => { ... recieve the result ... } , TaskScheduler.FromCurrentSynchronizationContext());
        /// }
        /// </example>
        QueryInvocation Execute(QueryInfo query);

        /// <summary>
        /// Executes the specified action.
        /// The action will be executed in the transaction's own cancellation token.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>Action invocation.</returns>
        /// <example>
        /// using (var transaction = view.Execute(token => LongRunningActionCallback(token)))
        /// {
        ///     Task task = transaction.Task
        ///         .ContinueWith(task => { ... recieve the result ... } , TaskScheduler.FromCurrentSynchronizationContext());
        /// }
        /// </example>
        GenericInvocation Execute(Action<CancellationToken> action);

        /// <summary>
        /// Executes the specified function.
        /// The action will be executed in the transaction's own cancellation token.
        /// </summary>
        /// <param name="function">The function.</param>
        /// <returns>Action invocation.</returns>
        /// <example>
        /// using (var transaction = view.Execute(token => LongRunningActionCallback(token)))
        /// {
        ///     Task task = transaction.Task
        ///         .ContinueWith(task => { ... recieve the result ... } , TaskScheduler.FromCurrentSynchronizationContext());
        /// }
        /// </example>
        GenericInvocation Execute(Func<CancellationToken, Result> function);

        /// <summary>
        /// Aborts the transaction and request the cancellation of its tasks.
        /// </summary>
        void Abort();
    }
}
