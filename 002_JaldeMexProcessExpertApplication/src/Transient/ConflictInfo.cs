/*
 * Describes one instance conflict found during import as a data contract. It pairs the existing
 * instance's identifier and name with the incoming ones and adds the template and the chosen
 * action, all as plain strings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ConflictInfo
    {
        [DataMember]
        public string OldInstanceIdentifier { get; set; }

        [DataMember]
        public string OldInstanceName { get; set; }

        [DataMember]
        public string NewInstanceIdentifier { get; set; }

        [DataMember]
        public string NewInstanceName { get; set; }

        [DataMember]
        public string Template { get; set; }

        /// <summary>
        /// Free text; nothing here limits it to particular values.
        /// </summary>
        [DataMember]
        public string Action { get; set; }
    }
}
