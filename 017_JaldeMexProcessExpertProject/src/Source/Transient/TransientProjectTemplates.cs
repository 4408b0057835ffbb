/*
 * Two serializable data contracts share one namespace: a template identifier with version and
 * count, and an identifier paired with an action string.
 */
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Source.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Source.Transient")]
    public class TemplateInfo
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public Int32 Count { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Source.Transient")]
    public class PageTemplateConflictResolved
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Action { get; set; }
    }
}
