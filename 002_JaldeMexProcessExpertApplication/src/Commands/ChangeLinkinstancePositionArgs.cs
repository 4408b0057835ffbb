/*
 * Carries a list of linked instance data as serialized command arguments for changing link
 * instance positions. The constructor starts the list empty so code that builds the arguments can
 * add entries without a null check.
 */
#pragma warning disable 1591
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class ChangeLinkinstancePositionArgs : CommandTriggerArgs
    {
        public ChangeLinkinstancePositionArgs()
        {
            // DataContractSerializer does not run constructors when it deserializes, so a received
            // object holds whatever list the payload supplied.
            LinkInstances = new List<LinkedInstanceData>();
        }

        /// <summary>
        /// Gets the collection of LinkInstances.
        /// </summary>
        /// <value>
        /// The link instances.
        /// </value>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<LinkedInstanceData> LinkInstances { get; private set; }
    }

}
