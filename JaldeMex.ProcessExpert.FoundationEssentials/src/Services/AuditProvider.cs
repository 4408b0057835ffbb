using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// The audit of one job: the entries it records (the first is its root, whose state the
    /// Progress/Success/Warning/Failed calls update). They join the audit trail when the job's
    /// transaction commits; events are written at once.
    /// </summary>
    public partial class AuditProvider
    {
        private readonly SvcExecutionContext context;
        private readonly List<AuditEntry> entries = new List<AuditEntry>();

        public AuditProvider(SvcExecutionContext context)
        {
            this.context = context;
            this.QueueNotifications = true;
        }

        /// <summary>
        /// Whether the entries wait for the commit (the default); when false, each entry recorded
        /// from then on goes to the trail at once.
        /// </summary>
        public bool QueueNotifications { get; set; }

        public ActionData RootData { get; private set; }

        /// <summary>The state the job reached last ("In-Progress", "Completed", ...).</summary>
        public string State { get; private set; }

        public bool LongOperationDisabled { get; private set; }

        public void DisableLongOperation()
        {
            this.LongOperationDisabled = true;
        }

        public void EnableLongOperation()
        {
            this.LongOperationDisabled = false;
        }

        /// <summary>
        /// Records the action; the jobs call it to check for an abort too: once the invocation's
        /// stop is asked, the job ends with an AbortException.
        /// </summary>
        public void Record(ActionData data)
        {
            if (this.context != null && this.context.IsCancellationRequested)
            {
                throw new AbortException("The operation is aborted.");
            }

            if (this.RootData == null)
            {
                this.RootData = data;
            }

            this.Add(TrailSeverity.INFORMATION, data);
        }

        public void Record(string action, string entity, string attribute, string format, params object[] arguments)
        {
            this.Record(new ActionData
            {
                Action = action,
                Entity = entity,
                Attribute = attribute,
                Message = Format(format, arguments)
            });
        }

        public void Progress(string format, params object[] arguments)
        {
            this.SetState(TrailSeverity.INFORMATION, Format(format, arguments));
        }

        public void Success(string format, params object[] arguments)
        {
            this.SetState(TrailSeverity.INFORMATION, Format(format, arguments));
        }

        public void Warning(string format, params object[] arguments)
        {
            this.SetState(TrailSeverity.WARNING, Format(format, arguments));
        }

        public void Failed(string format, params object[] arguments)
        {
            this.SetState(TrailSeverity.Error, Format(format, arguments));
        }

        /// <summary>The job succeeded, with no message of its own.</summary>
        public void Success()
        {
            this.SetState(TrailSeverity.INFORMATION, "Succeeded");
        }

        public void Warning()
        {
            this.SetState(TrailSeverity.WARNING, "Warning");
        }

        /// <summary>The job failed, with no message of its own.</summary>
        public void Failed()
        {
            this.SetState(TrailSeverity.Error, "Failed");
        }

        /// <summary>
        /// An event of the system or of the caller, written to the trail at once.
        /// </summary>
        public void RecordEvent(TrailSeverity severity, bool system, string message)
        {
            AuditTrail.Write(new AuditEntry(severity, system ? "System" : this.User, new ActionData { Action = "Event", Message = message }, null));
        }

        public void RecordEventOnCurrentClient(TrailSeverity severity, bool system, string message, bool isToAll)
        {
            this.RecordEvent(severity, system, message);
        }

        public void RecordLastOperation(SummaryData summary)
        {
            AuditTrail.LastOperations[summary.Key ?? string.Empty] = summary;
        }

        public ILastActionSummary GetLastOperation(string entityKey)
        {
            SummaryData summary;
            return AuditTrail.LastOperations.TryGetValue(entityKey ?? string.Empty, out summary) ? summary : null;
        }

        /// <summary>
        /// Writes the job's entries to the trail; called when its transaction commits.
        /// </summary>
        public void Flush()
        {
            foreach (AuditEntry entry in this.entries)
            {
                AuditTrail.Write(entry);
            }

            this.entries.Clear();
        }

        private string User
        {
            get
            {
                IClientSession session = this.context.Info.Session;
                return session == null ? "System" : session.User.LoginId;
            }
        }

        private void SetState(TrailSeverity severity, string state)
        {
            this.State = state;
            this.Add(severity, this.RootData ?? new ActionData { Action = string.Empty }, state);
        }

        private void Add(TrailSeverity severity, ActionData data, string state = null)
        {
            var entry = new AuditEntry(severity, this.User, data, state);
            if (this.QueueNotifications)
            {
                this.entries.Add(entry);
            }
            else
            {
                AuditTrail.Write(entry);
            }
        }

        private static string Format(string format, object[] arguments)
        {
            return arguments == null || arguments.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, arguments);
        }
    }

    /// <summary>One line of the audit trail.</summary>
    public class AuditEntry
    {
        public AuditEntry(TrailSeverity severity, string user, ActionData data, string state)
        {
            this.Time = DateTime.Now;
            this.Severity = severity;
            this.User = user;
            this.Data = data;
            this.State = state;
        }

        public DateTime Time { get; private set; }

        public TrailSeverity Severity { get; private set; }

        public string User { get; private set; }

        public ActionData Data { get; private set; }

        public string State { get; private set; }
    }

    /// <summary>
    /// The server's audit trail: the entries of committed jobs and the events, also written to the
    /// server log; and the last operation summary of each entity.
    /// </summary>
    public static class AuditTrail
    {
        private const int Capacity = 100000;
        private static readonly LinkedList<AuditEntry> Entries = new LinkedList<AuditEntry>();

        public static readonly ConcurrentDictionary<string, SummaryData> LastOperations = new ConcurrentDictionary<string, SummaryData>();

        public static void Write(AuditEntry entry)
        {
            lock (Entries)
            {
                Entries.AddLast(entry);
                if (Entries.Count > Capacity)
                {
                    Entries.RemoveFirst();
                }
            }

            ServiceHub.Instance.Logger.Info("{0} {1} {2} {3} {4}", entry.User, entry.Data.Action, entry.Data.Entity, entry.State ?? entry.Data.Message, entry.Severity);
        }

        /// <summary>The entries written between <paramref name="start"/> and <paramref name="end"/>.</summary>
        public static IList<AuditEntry> Read(DateTime start, DateTime end)
        {
            lock (Entries)
            {
                return Entries.Where(e => e.Time >= start && e.Time < end).ToList();
            }
        }
    }

    public interface ILastActionSummary
    {
        TrailSeverity Severity { get; }

        string EntityKey { get; }

        string Message { get; }

        string LastAction { get; }

        string DetailedMessage { get; }

        string DetailedMessageExtension1 { get; }

        string DetailedMessageExtension2 { get; }

        string DetailedMessageExtension3 { get; }

        string DetailedMessageExtension4 { get; }

        string DetailedMessageExtension5 { get; }

        string DetailedMessageExtension6 { get; }
    }

    /// <summary>The summary of the last operation on an entity.</summary>
    public class SummaryData : ILastActionSummary
    {
        public TrailSeverity TrailSeverity { get; set; }

        public string Key { get; set; }

        public string TitleMessage { get; set; }

        public string Action { get; set; }

        public DateTime ActionSummaryTime { get; set; }

        public string EntityIdentifier { get; set; }

        public string DetailMessage { get; set; }

        public string DetailMessageExtension1 { get; set; }

        public string DetailMessageExtension2 { get; set; }

        public string DetailMessageExtension3 { get; set; }

        public string DetailMessageExtension4 { get; set; }

        public string DetailMessageExtension5 { get; set; }

        public string DetailMessageExtension6 { get; set; }

        TrailSeverity ILastActionSummary.Severity => this.TrailSeverity;

        string ILastActionSummary.EntityKey => this.Key;

        string ILastActionSummary.Message => this.TitleMessage;

        string ILastActionSummary.LastAction => this.Action;

        string ILastActionSummary.DetailedMessage => this.DetailMessage;

        string ILastActionSummary.DetailedMessageExtension1 => this.DetailMessageExtension1;

        string ILastActionSummary.DetailedMessageExtension2 => this.DetailMessageExtension2;

        string ILastActionSummary.DetailedMessageExtension3 => this.DetailMessageExtension3;

        string ILastActionSummary.DetailedMessageExtension4 => this.DetailMessageExtension4;

        string ILastActionSummary.DetailedMessageExtension5 => this.DetailMessageExtension5;

        string ILastActionSummary.DetailedMessageExtension6 => this.DetailMessageExtension6;
    }
}
