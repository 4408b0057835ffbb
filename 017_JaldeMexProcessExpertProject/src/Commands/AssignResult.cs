/*
 * Extends ResultSummary with one serialized member, ContainerKey, so a container key travels back
 * alongside the summary fields.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class AssignResult : ResultSummary
    {
        [DataMember]
        public long ContainerKey { get; set; }
    }
}
