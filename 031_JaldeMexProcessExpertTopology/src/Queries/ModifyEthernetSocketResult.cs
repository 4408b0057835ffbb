using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{    
    /// <summary>
    /// Modify socket result
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class ModifyEthernetSocketResult
    {
        /// <summary>
        /// disconnected devices from previous network
        /// </summary>
        [DataMember]
        public List<string> DisconnectedDevices { get; private set; }

        /// <summary>
        /// default constructor
        /// </summary>
        public ModifyEthernetSocketResult()
        {
            // Starts empty rather than null, so callers can add to it or iterate it without a null
            // check.
            DisconnectedDevices = new List<string>();
        }
    }
}
