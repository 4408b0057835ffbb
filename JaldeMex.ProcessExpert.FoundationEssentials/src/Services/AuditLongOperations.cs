// Long operations reported from outside a job (a host agent starting a virtual machine, say):
// each is written to the audit trail at once, as it starts, progresses and ends.
using System.Collections.Concurrent;
using System.Globalization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    public static class AuditLongOperations
    {
        /// <summary>
        /// Start records by identifier, kept from RecordLongOperation until CloseLongOperation so
        /// that progress and close steps can copy the start's Action, EntityType and Message.
        /// Recording the same identifier again replaces the earlier entry.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ActionData> Running = new ConcurrentDictionary<string, ActionData>();

        public static void RecordLongOperation(this AuditProvider audit, string identifier, ActionData data)
        {
            // The flags are set on the caller's object, which stays in Running and is the one
            // later steps copy from; Flush after each Record writes every step out at once.
            data.LongOperation = true;
            data.State = TrailState.Running;
            Running[identifier] = data;
            audit.Record(data);
            audit.Flush();
        }

        public static void ProgressLongOperation(this AuditProvider audit, string identifier, string format, params object[] arguments)
        {
            audit.Record(Step(identifier, TrailState.InProgress, Format(format, arguments)));
            audit.Flush();
        }

        public static void CloseLongOperation(this AuditProvider audit, string identifier, TrailState state)
        {
            // Built before the entry is removed so that the closing step can still copy the
            // start's fields; the null message makes it repeat the start's message.
            ActionData data = Step(identifier, state, null);
            Running.TryRemove(identifier, out _);
            audit.Record(data);
            audit.Flush();
        }

        public static void RecordEvent(this AuditProvider audit, TrailSeverity severity, string format, params object[] arguments)
        {
            audit.RecordEvent(severity, false, Format(format, arguments));
        }

        /// <summary>
        /// For an unknown or already closed identifier, the step has an empty Action, no EntityType
        /// and only the given message.
        /// </summary>
        private static ActionData Step(string identifier, TrailState state, string message)
        {
            ActionData started;
            Running.TryGetValue(identifier, out started);
            return new ActionData
            {
                Action = started == null ? string.Empty : started.Action,
                Entity = identifier,
                EntityType = started == null ? null : started.EntityType,
                Message = message ?? (started == null ? null : started.Message),
                LongOperation = true,
                State = state
            };
        }

        private static string Format(string format, object[] arguments)
        {
            // Without arguments the text is used as is, so a message holding braces, such as
            // "{id}", is not parsed as a format and doesn't throw.
            return arguments == null || arguments.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, arguments);
        }
    }
}
