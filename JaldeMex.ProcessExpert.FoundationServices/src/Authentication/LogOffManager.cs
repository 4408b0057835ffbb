using System;
using System.Collections.Concurrent;
using System.Linq;

namespace JaldeMex.ProcessExpert.FoundationServices.Authentication
{
    /// <summary>
    /// The answers of the clients asked whether the user may log off: each client (its host and
    /// terminal session) says, for a log-on (token target) and client session, whether no operation
    /// of it is in progress.
    /// </summary>
    public static class LogOffManager
    {
        private static readonly ConcurrentDictionary<string, Tuple<string, Guid, bool>> States = new ConcurrentDictionary<string, Tuple<string, Guid, bool>>();

        public static void UpdateState(string client, string tokenTarget, Guid sessionId, bool canLogOff)
        {
            States[client + "|" + sessionId] = Tuple.Create(tokenTarget, sessionId, canLogOff);
        }

        /// <summary>
        /// Whether every client that answered for the log-on may log off.
        /// </summary>
        public static bool CanLogOff(string tokenTarget)
        {
            return States.Values.Where(s => s.Item1 == tokenTarget).All(s => s.Item3);
        }
    }
}
