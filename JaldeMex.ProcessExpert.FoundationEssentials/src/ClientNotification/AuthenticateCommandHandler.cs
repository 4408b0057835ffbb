using System;
using System.Threading;

namespace JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification
{
    /// <summary>
    /// The server's side of the dashboard's lock and unlock: a log-on, unlock or lock done on the
    /// machine of the dashboard tells it at once through the named events it waits on
    /// ("lockDashboardEvent", "unlockDashboardEvent"), or, for a dashboard in another session,
    /// through the data exchange of the console (<see cref="ExchangeSender"/>).
    /// </summary>
    public static class AuthenticateCommandHandler
    {
        /// <summary>
        /// Sends an authentication event ("LockDashboard", "UnlockDashboard") to the dashboard
        /// connected over the data exchange; set while one is connected.
        /// </summary>
        public static Action<string> ExchangeSender { get; set; }

        public static void TriggerLockDashboard()
        {
            Signal("lockDashboardEvent");
        }

        public static void TriggerUnlockDashboard()
        {
            Signal("unlockDashboardEvent");
        }

        public static void TriggerLockDashboardExchange()
        {
            ExchangeSender?.Invoke("LockDashboard");
        }

        public static void TriggerUnlockDashboardExchange()
        {
            ExchangeSender?.Invoke("UnlockDashboard");
        }

        /// <summary>
        /// Sets the named event when a dashboard created it; without one the signal is dropped.
        /// </summary>
        private static void Signal(string name)
        {
            try
            {
                using (EventWaitHandle handle = EventWaitHandle.OpenExisting(name))
                {
                    handle.Set();
                }
            }
            catch (Exception ex) when (ex is WaitHandleCannotBeOpenedException || ex is NotSupportedException || ex is UnauthorizedAccessException)
            {
                // No dashboard waits on this machine.
            }
        }
    }
}
