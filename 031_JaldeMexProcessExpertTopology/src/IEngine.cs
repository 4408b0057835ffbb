using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    ///  Engine Interface to hold engine related properties.
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface IEngine : ITopologyEntity, IEntity, IExternalizable
    {       
        /// <summary>
        /// Gets the service handlers.
        /// </summary>
        /// <value>The service handlers.</value>
        IList<ServiceHandler> ServiceHandlers { get; }

        /// <summary>
        /// Gets the communication modules.
        /// </summary>
        IDictionary<CommunicationModuleInfo, CommunicationModuleInfo> CommunicationModules { get; }

        /// <summary>
        /// To fetch the services of a specified type.
        /// </summary>
        /// <typeparam name="T">Type to which the services needs to be cast</typeparam>
        /// <returns>The list of services of input type</returns>
        IList<T> GetServices<T>() where T : ServiceHandler;

        /// <summary>
        /// Gets or sets the controller sync.
        /// </summary>
        /// <value>The controller sync state.</value>
        [DataMember]
        ControllerSync ControllerSync { get; set; }

        /// <summary>
        /// Set controller sync status for the engine
        /// </summary>
        /// <param name="controllerSync">The controller sync state.</param>
        /// <param name="projectIdentifier">The project identifier.</param>
        /// <param name="serviceHandlerProjectSyncStatus">Service handler for controller status</param>
        void SetControllerSyncStatus(ControllerSync controllerSync, string projectIdentifier, IServiceHandlerWithProjectSyncStatus serviceHandlerProjectSyncStatus);
      
        /// <summary>
        /// Gets or sets a value indicating whether [opc protocol is supported].
        /// </summary>
        /// <value>
        /// <c>true</c> if [opc protocol is supported]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        bool IsOpcProtocolSupported { get; set; }

        #region OrderCommunicationSecurityModule

        /// <summary>
        /// Gets the ordered communication modules.
        /// </summary>
        IDictionary<CommunicationModuleInfo, CommunicationModuleInfo> OrderedCommunicationModules { get; }
        #endregion       
    }
}
