using System;
using System.Runtime.CompilerServices;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locking;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    public interface ISvcExecutionContextScope
    {
        /// <summary>
        /// Runs <paramref name="request"/> in a transaction of its own on the scope's system, or, opened
        /// within a transaction of that system, in that transaction.
        /// </summary>
        void ExecuteRequest(Action request);
    }

    public interface IMultiCommitContextScope : ISvcExecutionContextScope, IDisposable
    {
        /// <summary>
        /// Runs <paramref name="transaction"/> and commits it; the next call starts a new transaction.
        /// </summary>
        void ExecuteTransaction(Action transaction);

        /// <summary>
        /// Runs, in a transaction of its own, when a transaction of the scope fails.
        /// </summary>
        Action AbortAction { get; set; }
    }

    /// <summary>
    /// A job's step on a system (database) other than the running one, or in transactions of its
    /// own: each request gets its own execution context, committed at its end, rolled back on failure.
    /// </summary>
    public class ExecutionContextScope : IMultiCommitContextScope
    {
        private readonly ServiceHub hub;
        private readonly string system;
        private readonly ContextInfo info;

        /// <summary>
        /// The transaction the scope is opened in, on the same system: the locks it holds stay the
        /// command's own in the scope's transactions, and theirs are released with it.
        /// </summary>
        private readonly Context enclosing;
        private static readonly ConditionalWeakTable<Context, Context> Enclosing = new ConditionalWeakTable<Context, Context>();

        static ExecutionContextScope()
        {
            Context.OwnerResolver = (c, scope) => scope == LockScope.Database && Enclosing.TryGetValue(c, out var outer) ? outer.Id
                : scope == LockScope.Database || scope == LockScope.Application || c.OwnerId == null ? c.Id : c.OwnerId;
        }

        public ExecutionContextScope(ServiceHub hub, string system, ContextInfo info)
        {
            this.hub = hub;
            this.system = system;
            this.info = (info ?? new ContextInfo()).For(system);
            var current = SvcExecutionContext.Current?.DataProvider as Context;
            this.enclosing = current != null && string.Equals(current.Database, system, StringComparison.OrdinalIgnoreCase) ? current : null;
        }

        public void ExecuteRequest(Action request)
        {
            // Nested in a transaction of the same system, the request joins it, as a nested transaction
            // of the same process does: a transaction of its own would wait on the rows the enclosing one wrote.
            // Should the enclosing one roll back, the request is run again, in a transaction of its own, after it.
            if (this.enclosing != null && SvcExecutionContext.Current?.DataProvider == this.enclosing)
            {
                request();
                SvcExecutionContext.Current.ExecuteIfTransactionAborted(() => this.ExecuteTransaction(request));
                return;
            }

            this.ExecuteTransaction(request);
        }

        public Action AbortAction { get; set; }

        public void ExecuteTransaction(Action transaction)
        {
            try
            {
                this.hub.Run(this.system, this.info, context =>
                {
                    if (this.enclosing != null && context.DataProvider is Context own && own != this.enclosing)
                    {
                        Enclosing.Add(own, this.enclosing);
                    }

                    transaction();
                    return true;
                });
            }
            catch
            {
                Action abort = this.AbortAction;
                if (abort != null)
                {
                    this.hub.Run(this.system, this.info, context =>
                    {
                        abort();
                        return true;
                    });
                }

                throw;
            }
        }

        public void Dispose()
        {
        }
    }
}
