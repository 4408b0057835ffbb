/*
 * Exposes editing sessions to clients. Opening one starts an EditingSession on the service hub and
 * returns its id. The three ending operations all go through End and differ only in the
 * transaction status and whether the session stays open. Each call gets a fresh instance and runs
 * inside CommandService.Fault after reading the caller info.
 */
using System;
using System.ServiceModel;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// Opens and ends the clients' editing sessions (<see cref="EditingSession"/>); hosted by the
    /// server after the query service, on the next port.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public class EditingSessionHost : IEditingSessionService
    {
        public Guid InitInMemoryLongEdition(string system)
        {
            // Set inside the lambda; it stays Guid.Empty unless the session's start completes.
            Guid id = Guid.Empty;
            CommandService.Fault(() =>
            {
                CommandService.CallerInfo();
                id = EditingSession.Start(ServiceHub.Instance, system).Id;
                return null;
            }, r => r);
            return id;
        }

        public void CommitInMemoryLongEdition(string system, string domain, Guid editingSessionId, Guid frameId)
        {
            End(editingSessionId, TransactionStatus.Commit, false);
        }

        public void SaveAndContinueInMemoryLongEdition(string system, string domain, Guid editingSessionId, Guid frameId)
        {
            End(editingSessionId, TransactionStatus.Commit, true);
        }

        public void RollbackInMemoryLongEdition(string system, Guid editingSessionId)
        {
            End(editingSessionId, TransactionStatus.Abort, false);
        }

        private static void End(Guid editingSessionId, TransactionStatus status, bool keepOpen)
        {
            CommandService.Fault(() =>
            {
                ContextInfo info = CommandService.CallerInfo();
                // An id with no session ends nothing and raises no error here; save-and-continue
                // is a commit with keepOpen true.
                EditingSession.Find(editingSessionId)?.End(ServiceHub.Instance, info, status, keepOpen);
                return null;
            }, r => r);
        }
    }
}
