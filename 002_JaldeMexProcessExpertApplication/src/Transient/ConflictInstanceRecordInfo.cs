/*
 * Ties an application instance record to the conflict found for it and to the key of its parent.
 */
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public class ConflictInstanceRecordInfo
    {
        public ApplicationInstanceRecord ApplicationInstanceRecord { get; set; }
        public ConflictInfo ImportConflictInstanceInfo { get; set; }
        public long ParentKey { get; set; }
    }
}
