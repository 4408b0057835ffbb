using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// To get Equipments of the device in an Ethernet network
    ///  </summary>
    public interface IEthernetRoot : ITopologyEntity, IEntity, IExternalizable
    {        
        /// <summary>
        /// Used when we need to create physical connection based on APX
        /// </summary>      
        /// <returns>To get Ethernet device in the AVA model</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Supression is OK here")]
        IList<Transient.EthernetDeviceInfo> GetEthernetDevicesForPhysicalConnection();

        /// <summary>
        /// Used when we need to create physical connection based on APX
        /// </summary>
        /// <param name="feedback">As part of feedback we will get equipment Signature and Identifier and
        /// we need to Create physical connections based on this information</param>
        void CreatePhysicalConnectionsBasedOnFeedback(IList<Transient.EthernetDeviceInfo> feedback);
        
        /// <summary>
        /// Whether can we create physical connection - as of now we are checking network card is defined
        /// </summary>
        bool CanCreatePhysicalConnection(out string cannotCreateReason);

        /// <summary>
        /// Gets the communication resources.
        /// </summary>
        /// <value>The communication resources.</value>
        IList<CommunicationResource> CommunicationResources { get; }
    }
}
