// The audit trail's records: what an action did, its severity and state; the audit provider
// stores them.
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Data
{
    /// <summary>
    /// Members are numbered from 0 in declaration order, so reordering or inserting members changes
    /// any value stored as a number. Names that differ only in case are separate members with
    /// separate numbers, and a data contract writes the member name, so "Information" and
    /// "information" stay distinct.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data")]
    public enum TrailSeverity
    {
        [EnumMember] Debug,
        [EnumMember] Diagnostic,
        [EnumMember] Info,
        [EnumMember] Information,
        [EnumMember] INFORMATION,
        [EnumMember] Success,
        [EnumMember] Warning,
        [EnumMember] WARNING,
        [EnumMember] Error,
        [EnumMember] Failure,
        [EnumMember] OK,
        [EnumMember] Essential,
        [EnumMember] InformationOnlyHighlight,
        [EnumMember] Level1,
        [EnumMember] Major,
        [EnumMember] information,
        [EnumMember] warning,
        [EnumMember] error
    }

    /// <summary>
    /// Undefined is 0, so a new ActionData has State Undefined and Severity Debug until they are
    /// set.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data")]
    public enum TrailState
    {
        [EnumMember] Undefined,
        [EnumMember] NotLoaded,
        [EnumMember] Idle,
        [EnumMember] Note,
        [EnumMember] Running,
        [EnumMember] InProgress,
        [EnumMember] Delayed,
        [EnumMember] PendingStop,
        [EnumMember] Stop,
        [EnumMember] StopInitiation,
        [EnumMember] StopNow,
        [EnumMember] Completed,
        [EnumMember] CompletedWithWarnings,
        [EnumMember] Finished,
        [EnumMember] Success,
        [EnumMember] Warning,
        [EnumMember] Error,
        [EnumMember] Failed,
        [EnumMember] Aborted
    }

    /// <summary>
    /// One entry of the audit trail.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data")]
    public class ActionData
    {
        /// <summary>
        /// Every member is text except LongOperation, Severity, State and Time, so old and new
        /// values travel as strings.
        /// </summary>
        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public string Entity { get; set; }

        [DataMember]
        public string EntityType { get; set; }

        [DataMember]
        public string Attribute { get; set; }

        [DataMember]
        public string OldValue { get; set; }

        [DataMember]
        public string NewValue { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool LongOperation { get; set; }

        [DataMember]
        public TrailSeverity Severity { get; set; }

        [DataMember]
        public TrailState State { get; set; }

        /// <summary>
        /// No default is set, so a Time left unset is DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime Time { get; set; }
    }
}
