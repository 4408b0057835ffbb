/*
 * Serializable result object, wrapping a ResultSummary, that carries a list of container
 * information, a flag for hiding the assignment viewer and a list of assigned container keys.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class CalculateContainerNameResult : ResultObject<ResultSummary>
    {
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK here since its a datamember.")]
        public IList<ContainerInformation> ContainerList { get; set; }

        [DataMember]
        public bool HideAssignmentViewer { get; set; }

        /// <summary>
        /// Neither list is created by this class, so both stay null until a producer or the
        /// deserializer assigns them.
        /// </summary>
        [DataMember]
        public IList<long> AssignedContainerKeys { get; set; }
    }
}
