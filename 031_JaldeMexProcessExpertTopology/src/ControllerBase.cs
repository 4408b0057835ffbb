using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology.Commands.Arguments;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Controller base entity.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class ControllerBase : EthernetBaseEntity, IEngine
    {
        /// <summary>
        /// The controller exist state.
        /// </summary>
        [Persistent]
        private ControllerExist controllerExist;

        /// <summary>
        /// The controller sync state.
        /// </summary>
        [Persistent]
        private ControllerSync controllerSync;

        /// <summary>
        /// Whether the controller is hot stand by.
        /// </summary>
        [Persistent]
        private bool isHotStandBy;

        /// <summary>
        /// Gets the service handlers.
        /// </summary>
        /// <value>The service handlers.</value>
        public abstract IList<ServiceHandler> ServiceHandlers
        { get; }

        /// <summary>
        /// Gets the CPU.
        /// </summary>
        public abstract Equipment Cpu
        { get; }

        /// <summary>
        /// Gets the Communication Modules.
        /// </summary>
        public abstract IDictionary<CommunicationModuleInfo, CommunicationModuleInfo> CommunicationModules { get; }

        /// <summary>
        /// Gets the ordered routable CommunicationModules.
        /// </summary>
        public abstract IDictionary<CommunicationModuleInfo, CommunicationModuleInfo> OrderedCommunicationModules { get; }

        /// <summary>
        /// Gets the services.
        /// </summary>
        /// <typeparam name="T">TypeParameter.</typeparam>
        /// <returns></returns>
        public abstract IList<T> GetServices<T>() where T : ServiceHandler;

        /// <summary>
        /// Is CCOTF supported
        /// </summary>
        public virtual bool IsCcotfSupported
        {
            get
            {
                return false;
            }
        }

        #region constructors.
        /// <summary>
        /// Controller base.
        /// </summary>
        /// <param name="identifier">Identifier</param>
        protected ControllerBase(string identifier) : base(identifier) { }

        #endregion

        #region OM_related_properties
        /// <summary>
        /// Gets or sets the state of the controller exist.
        /// </summary>
        /// <value>The state of the controller exist.</value>
        [DataMember]
        [Persistent]
        public ControllerExist ControllerExist
        {
            get { return controllerExist; }
            set
            {
                // OnModified fires only on a real change, so setting the same value records
                // nothing.
                if (controllerExist != value)
                {
                    ControllerExist oldValue = controllerExist;
                    controllerExist = value;
                    this.OnModified("ControllerExist", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the controller sync.
        /// </summary>
        /// <value>Controller sync.</value>
        [DataMember]
        [Persistent]
        public ControllerSync ControllerSync
        {
            get
            {
                return this.controllerSync;
            }

            set
            {
                if (this.controllerSync != value)
                {
                    ControllerSync oldControllerSync = this.controllerSync;
                    this.controllerSync = value;
                    this.OnModified("ControllerSync", value, oldControllerSync, true);
                }
            }
        }

        /// <summary>
        /// Sets the controller sync status.
        /// </summary>
        /// <param name="controllerSync">The controller sync.</param>
        /// <param name="projectIdentifier">The project identifier.</param>
        /// <param name="serviceHandlerProjectSyncStatus">The service handler project sync status.</param>
        public void SetControllerSyncStatus(ControllerSync controllerSync, string projectIdentifier, IServiceHandlerWithProjectSyncStatus serviceHandlerProjectSyncStatus)
        {
            // The sync state is always stored first; the service handler is updated afterwards.
            this.ControllerSync = controllerSync;
            if (controllerSync == ControllerSync.NotSync)
            {
                // In NotSync a blank project identifier leaves the handler's pending project as it
                // was rather than clearing it.
                if (!string.IsNullOrWhiteSpace(projectIdentifier))
                {
                    // serviceHandlerProjectSyncStatus is dereferenced in both branches except
                    // NotSync with a blank identifier, so callers must pass a handler.
                    serviceHandlerProjectSyncStatus.ControlProjectRequireUpdate = projectIdentifier;
                }
            }
            else
            {
                // Any state other than NotSync clears the pending project, using an empty string,
                // not null.
                serviceHandlerProjectSyncStatus.ControlProjectRequireUpdate = string.Empty;
            }
        }

        /// <summary>
        /// To mark the hot stand by or not
        /// </summary>
        [DataMember]
        [Persistent]
        public bool IsHotStandBy
        {
            get
            {
                return isHotStandBy;
            }

            set
            {
                if (isHotStandBy != value)
                {
                    var oldValue = isHotStandBy;
                    isHotStandBy = value;
                    this.OnModified(Entity.NameOf(() => this.IsHotStandBy), value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Target controller can be managed by OPC Protocol
        /// For environment controller, set this flag to false
        /// </summary>
        [DataMember]
        public virtual bool IsOpcProtocolSupported
        {
            get { return true; }
            // The setter deliberately ignores assignments, so a value set during data-contract
            // deserialization does not change the result; subclasses override the getter to change
            // it.
            set { }
        }

        #endregion

        #region Platform Alignment
        /// <summary>
        /// Gets or sets the platform alignment.
        /// </summary>
        [DataMember]
        public abstract ControllerPlatformAlignment PlatformAlignment
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Read and Write must use the same keys in the same set. ControllerSync is not among
            // them, so it is not restored through this reader.
            this.ControllerExist = reader.Read<ControllerExist>(Entity.NameOf(() => this.ControllerExist));
            // Assigning through the properties raises OnModified while reading, whenever the value
            // differs from the field.
            this.IsHotStandBy = reader.Read<bool>(Entity.NameOf(() => IsHotStandBy));
        }

        /// <summary>
        /// Writes the entity to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write<ControllerExist>(Entity.NameOf(() => this.ControllerExist), this.ControllerExist);
            writer.Write<bool>(Entity.NameOf(() => IsHotStandBy), IsHotStandBy);
        }
    }
}
