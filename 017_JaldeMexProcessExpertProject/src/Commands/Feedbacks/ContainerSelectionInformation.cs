using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Commands.Feedbacks
{
    // This class is used to hold container information; used in the container selection dialog.
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands.Feedbacks")]
    public class ContainerSelectionInformation
    {
        // Contains the flag that determines if the target container selection is confirmed.
        [DataMember]
        public bool Confirmed { get; set; }

        // Contains the list of the seleceted container information which includes container key, container name and exiting work flow.
        [DataMember]
        public List<ContainerInformation> SelectedContainerInformation { get; set; }
    }
}
