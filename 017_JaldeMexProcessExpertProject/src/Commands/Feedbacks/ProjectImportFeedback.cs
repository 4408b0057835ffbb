using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands.Feedbacks
{
    /// <summary>
    /// This class is data contract used to send a request will reply the containers.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands.Feedbacks")]
    public class ProjectImportFeedback : FeedbackRequest
    {
        /// <summary>
        /// Gets or sets the project import result error list.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<string> ErrorList { get; set; }     
    }
}
