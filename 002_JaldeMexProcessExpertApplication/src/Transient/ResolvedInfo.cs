/*
 * Carries the decision for one resolved conflict as a data contract: the action taken and the new
 * instance name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ResolvedInfo
    {
        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public string NewInstanceName { get; set; }
    }
}
