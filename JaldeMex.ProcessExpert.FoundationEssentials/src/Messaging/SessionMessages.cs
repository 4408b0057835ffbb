// Messages the server publishes on its message bus about sessions, service executions, the clean
// start of the server and the migration of systems.
using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    /// <summary>The kind of a client session.</summary>
    public enum SessionType
    {
        User,
        Frame,
        Refinement,
        GenerationRefinement
    }

    /// <summary>How a service execution's transaction ended.</summary>
    public enum TransactionStatus
    {
        Success,
        Commit,
        Abort
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Messaging
{
    /// <summary>A client session ended (logged off, closed or timed out).</summary>
    public class SessionTerminationNotification : IMessage
    {
        public SessionTerminationNotification(Guid sessionId, SessionType sessionType)
        {
            this.SessionId = sessionId;
            this.SessionType = sessionType;
        }

        public Guid SessionId { get; private set; }

        public SessionType SessionType { get; private set; }
    }

    /// <summary>A service execution finished; published on the execution's context.</summary>
    public class ServiceExecutionCompletionNotification : IMessage
    {
        public ServiceExecutionCompletionNotification(Guid inMemoryLongEditionId, TransactionStatus transactionStatus)
        {
            this.InMemoryLongEditionId = inMemoryLongEditionId;
            this.TransactionStatus = transactionStatus;
        }

        public Guid InMemoryLongEditionId { get; private set; }

        public TransactionStatus TransactionStatus { get; private set; }
    }

    /// <summary>The server starts on an empty data store.</summary>
    public class CleanStartNotification : IMessage
    {
    }

    /// <summary>A migration of systems started or ended.</summary>
    public class MigrationStatusNotification : IMessage
    {
        public MigrationStatusNotification(bool isStarted)
        {
            this.IsStarted = isStarted;
        }

        public bool IsStarted { get; private set; }
    }
}
