/*
 * Extends ImportableObjectInfo with the conflicts found for instance records during import.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ImportConflictObjectInfo : ImportableObjectInfo
    {
        [DataMember]
        public IList<ConflictInfo> ConflictInstanceRecords
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts the conflict list empty; the private setter means callers add to it rather than
        /// replace it.
        /// </summary>
        public ImportConflictObjectInfo()
        {
            ConflictInstanceRecords = new List<ConflictInfo>();
        }
    }
}
