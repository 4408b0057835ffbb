using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Topology.Commands.Execution;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// The base interface for deployment or execution service
    /// </summary>
    [DataInterface]
    public interface IDeploymentExecutionService
    {
        /// <summary>
        /// Gets or sets the deploy information.
        /// </summary>
        /// <value>
        /// The deploy information.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="Data Member should be public")]
        [System.Runtime.Serialization.DataMemberAttribute]
        List<DeploymentInfo> DeploymentInfo { get; set; }

        /// <summary>
        /// Gets or sets the standby execution service.
        /// </summary>
        /// <value>
        /// The standby execution service.
        /// </value>
        [System.Runtime.Serialization.DataMemberAttribute]
        IDeploymentExecutionService StandbyServiceHandler { get; set; }

        /// <summary>
        /// Gets or sets the mapped service.
        /// </summary>
        /// <value>
        /// The mapped service.
        /// </value>
        [System.Runtime.Serialization.DataMemberAttribute]
        ServiceHandler MappedServiceHandler { get; set; }

        /// <summary>
        /// Gets the engine information.
        /// </summary>
        /// <param name="hardwareAddress">Hardware address</param>
        /// <param name="isNotificationRequired">Identifies whether the notification required or not</param>
        /// <returns>The engine information</returns>
        EngineInformation GetEngineInfo(string hardwareAddress, bool isNotificationRequired);

        /// <summary>
        /// Comparisons the and update executable xef file.
        /// </summary>
        /// <param name="hardwareAddress">The hardware address.</param>
        /// <param name="engineOperation">Message to be displayed in the notification area</param>
        /// <returns>Status whether the operation is success or failure</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "To make it understandable , kept the unity term")]
        bool CompareAndUpdateApxFile(string hardwareAddress, string engineOperation);
    }
}
