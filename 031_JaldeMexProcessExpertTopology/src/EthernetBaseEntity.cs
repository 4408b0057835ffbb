#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Topology.Transient;

#endregion

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Represents an Ethernet topology entity which holds the socket - network device communication capability.
    /// </summary>

    [Persistible]
    [System.Runtime.Serialization.DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class EthernetBaseEntity : TopologyRootEntity, IEthernetRoot, IHardwareMappableDevice
    {
        /// <summary>
        /// Constructor. Initializes the root entity with an identifier.
        /// </summary>
        /// <param name="identifier">The identifier of the root entity.</param>
        protected EthernetBaseEntity(String identifier)
            : base(identifier)
        { }

        #region IEthernetRoot Implementation

        #region Properties

        /// <summary>Gets all the entity's sockets</summary>
        public IList<EthernetSocket> EthernetSockets
        {
            // Builds a new list on every access from the sockets of every piece of equipment.
            // Changing the returned list does not change the entity.
            get
            {
                List<EthernetSocket> sockets = new List<EthernetSocket>();
                foreach (Equipment equipment in Equipments)
                {
                    sockets.AddRange(equipment.AllEthernetSockets);
                }
                return sockets;
            }
        }

        /// <summary>Gets the communication resources of the network root entity.</summary>
        public virtual IList<CommunicationResource> CommunicationResources
        {
            // Gathered fresh on each access, like EthernetSockets.
            get
            {
                List<CommunicationResource> resources = new List<CommunicationResource>();
                foreach (Equipment equipment in Equipments)
                {
                    resources.AddRange(equipment.AllCommunicationResources);
                }
                return resources;
            }
        }
        #endregion


        #endregion

        #region IHardwareConfigurationService Implementation

        #region Properties

        /// <summary>
        /// Gets the Mappable devices.
        /// </summary>
        /// <value>The mappable devices.</value>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The setter is required to avoid the wcf exception.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "The setter is required to avoid the wcf exception.")]
        public virtual IList<Device> MappableDevices
        {
            // Collects every mappable equipment and keeps only those that are a Device; any other
            // mappable equipment is silently dropped.
            get
            {
                List<Equipment> devices = new List<Equipment>();
                foreach (Equipment equipment in Equipments)
                {
                    devices.AddRange(equipment.AllMappableDevices);
                }
                return devices.OfType<Device>().ToList();
            }
            // The setter does nothing; it exists only to satisfy serialization, as the suppression
            // notes state.
            private set
            {
            }

        }

        /// <summary>Gets the mappable module network information.</summary>
        public virtual IList<MappedModuleNetworkInfo> MappableNetworkInfo
        {
            // Groups socket parents by connected logical network. Sockets with no network are
            // skipped, and a module with several sockets on one network appears once per socket.
            get
            {
                List<MappedModuleNetworkInfo> mappableNetworkInfo = new List<MappedModuleNetworkInfo>();
                foreach (EthernetSocket socket in EthernetSockets)
                {
                    LogicalEthernetNetwork logicalNetwork = socket.ConnectedNetwork;
                    if (logicalNetwork != null)
                    {
                        // Networks are matched by reference equality, so each logical network
                        // yields at most one entry.
                        MappedModuleNetworkInfo mappedModuleNetworkInfo = mappableNetworkInfo.FirstOrDefault(
                            delegate (MappedModuleNetworkInfo info)
                            { return info.Network == logicalNetwork; });

                        if (null == mappedModuleNetworkInfo)
                        {
                            mappableNetworkInfo.Add(new MappedModuleNetworkInfo(logicalNetwork) { CommunicationModules = new List<Device>() { socket.Parent } });
                        }
                        else
                        {
                            mappedModuleNetworkInfo.CommunicationModules.Add(socket.Parent);
                        }
                    }
                }

                return mappableNetworkInfo;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the ethernet device based on physical connection which defined in hardware device manager.
        /// </summary>
        /// <returns>the list of ethernetDevice info.</returns>
        public virtual IList<EthernetDeviceInfo> GetEthernetDevicesForPhysicalConnection()
        {
            // The default finds no devices; derived classes override this.
            return new List<EthernetDeviceInfo>();
        }

        /// <summary>
        /// Creates the physical connections based on feedback received.
        /// </summary>
        /// <param name="feedback">the feedback.</param>
        public virtual void CreatePhysicalConnectionsBasedOnFeedback(IList<EthernetDeviceInfo> feedback)
        {

        }

        /// <summary>
        /// Determines whether this instance can create physical connection.
        /// </summary>
        /// <param name="cannotCreateReason">if cannot able determine physical connection pass reason as out parameter</param>
        /// <returns>true/false.</returns>
        public virtual bool CanCreatePhysicalConnection(out String cannotCreateReason)
        {
            // The default always allows a connection and returns an empty reason.
            cannotCreateReason = string.Empty;
            return true;
        }

        #endregion

        #region IHardwareMappableDevice methods

        /// <summary>
        /// Returns a list of T where T communication resource determined by the type param passed to 
        /// this method which is a communication resource that exists in the this module and connected
        /// in the passed network.
        /// </summary>
        /// <param name="logicalEthernetNetwork">a unique logical ethernet network.</param>
        /// <returns>List of T where T is communication resource.</returns>
        /// <remarks>This method needs to be overridden in the derived classes if this obeject is a IHardare mappable and 
        /// needs to get a communication resource out of itself.</remarks>
        public virtual IList<T> GetCommunicationResourcesConnectedInNetwork<T>(LogicalEthernetNetwork logicalEthernetNetwork)
        {
            // The default returns an empty list, since the base entity has no resources of its
            // own.
            return new List<T>();
        }




        #endregion
        #endregion

    }
}
