/*
 * Serializable feedback request that carries a list of container keys to the party being asked.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class AutoGenerateFeedbackRequest : FeedbackRequest
    {
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<long> ContainerList { get; set; }

        /// <summary>
        /// Stores the given list reference itself, not a copy, and calls the parameterless base
        /// constructor, so no source object is passed on.
        /// </summary>
        public AutoGenerateFeedbackRequest(IList<long> containerList)
        {
            ContainerList = containerList;
        }
    }
}
