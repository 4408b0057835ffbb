namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    // using Communication; (no such namespace; nothing of it is used)
    using ServiceCommunication.Providers;
    using System.Threading;
    // using FoundationUtilities; (no such namespace; nothing of it is used)
    using Client = ClientEssentials.UIFramework;
    using Core = Core.Commands;
    // using Contracts = BaseLib.CommunicationContracts; (no such namespace; nothing of it is used)
    using FoundationEssentials.Queries;

    internal class Transaction : ITransaction
    {
        ServiceCommunication.ICommunicationService communicationService;

        CancellationTokenSource cancellationTokenSource;

        Guid id;

        ViewContext context;

        /// <summary>
        /// A new CancellationTokenSource and Id are created for each transaction; Abort cancels
        /// every invocation started from this transaction.
        /// </summary>
        public Transaction(ServiceCommunication.ICommunicationService service, ViewContext context)
        {
            this.communicationService = service;
            this.context = context;
            cancellationTokenSource = new CancellationTokenSource();
            this.id = Guid.NewGuid();
        }

        public ServiceCommunication.ICommunicationService CommunicationService
        {
            get { return communicationService; }
        }

        public CancellationToken CancellationToken
        {
            get { return cancellationTokenSource.Token; }
        }

        public Guid Id
        {
            get { return id; }
        }

        public CommandInvocation Execute(CommandInfo command)
        {
            CommandInvocation value = new CommandInvocation(this, command, context);
            // Dispatch is called before returning, so the caller receives an invocation that is
            // already running.
            value.Dispatch();
            return value;
        }

        public QueryInvocation Execute(QueryInfo query)
        {
            QueryInvocation value = new QueryInvocation(this, query, context);
            value.Dispatch();
            return value;
        }

        public GenericInvocation Execute(Action<CancellationToken> action)
        {
            GenericInvocation value = new GenericInvocation(this, action);
            value.Dispatch();
            return value;
        }

        public GenericInvocation Execute(Func<CancellationToken, Result> function)
        {
            throw new NotSupportedException();
        }

        public void Abort()
        {
            // Cancellation cannot be undone; after Abort, the token stays cancelled for any later
            // Execute call on this transaction.
            cancellationTokenSource.Cancel();
        }
    }

    /// <summary>
    /// Factory for transactions useed for start and execute command or queries.
    /// </summary>
    public class TransactionManager : ITransactionManager
    {
        /// <summary>
        /// Weak references let finished transactions be collected even though this list holds them;
        /// dead entries are never removed from the list.
        /// </summary>
        readonly List<WeakReference<Transaction>> transactions = new List<WeakReference<Transaction>>();

        /// <summary>
        /// Creates a new transaction object for starting the execution of commands or queries.
        /// </summary>
        /// <param name="context"> Context used by all commands and queries started from the transaction created.</param>
        /// <returns> Transaction object which is used to start the execution of a command or query.  </returns>
        public ITransaction CreateNew(ViewContext context)
        {
            // Every transaction uses the host's shared communication object.
            Transaction newTransaction = new Transaction(Client.ClientContext.Instance.Host.CommunicationObject, context);
            transactions.Add(new WeakReference<Transaction>(newTransaction));
            return newTransaction;
        }
    }
}
