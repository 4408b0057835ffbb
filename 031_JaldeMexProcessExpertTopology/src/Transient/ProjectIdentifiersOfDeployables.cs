using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Transient class holding the project identifiers of Primary and Standby M580 controller
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology.Transient")]
    public class ProjectIdentifiersOfDeployables
    {
        /// <summary>
        /// Gets or sets the Current Unity Project SerialNumber.
        /// </summary>
        [DataMember]
        public string CurrentDeployableIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the Auxiliary Unity Project SerialNumber - Primary Controller.
        /// </summary>
        [DataMember]
        public string LastDeployablePrimaryIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the Auxiliary Unity Project SerialNumber - Standby Controller.
        /// </summary>
        [DataMember]
        public string LastDeployableStandbyIdentifier { get; set; }
    }
}
