using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;

using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Class for Io Device Communication Mapping entity.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class IoDeviceCommunicationMapping : CommunicationMapping
    {
        #region fields
        #region private fields
        /// <summary>
        /// Unit id for the primary target address. It is persisted but has no DataMember here, so
        /// it reaches data contract clients only through the UnitId property, which carries
        /// DataMember.
        /// </summary>
        [Persistent]
        private string unitId;

        /// <summary>
        /// Serialized under an explicit name so the contract keeps this name even if the field is
        /// renamed. The property exposes the same value without a DataMember, so it is sent once.
        /// </summary>
        [DataMember(Name = "SecondaryServer")]
        [Persistent]
        private Reference<ICommunicationMappingServer> secondaryServer;

        /// <summary>
        /// Primary address. Serialized through the TargetAddress property, not through this field.
        /// </summary>
        [Persistent]
        private string targetAddress;

        /// <summary>
        /// The property has no DataMember, so the handler reaches clients only through this field
        /// and its fixed contract name.
        /// </summary>
        [DataMember(Name = "TargetServiceHandler")]
        [Persistent]
        private Reference<ServiceHandler> targetServiceHandler;

        /// <summary>
        /// Serialized under a fixed contract name, as with the primary handler.
        /// </summary>
        [DataMember(Name = "TargetSecondaryServiceHandler")]
        [Persistent]
        private Reference<ServiceHandler> targetSecondaryServiceHandler;

        /// <summary>
        /// Alternate address, paired with the secondary server and handler. Serialized through the
        /// TargetAddressB property.
        /// </summary>
        [Persistent]
        private string targetAddressB;
        #endregion
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the device unit id for primary target address .
        /// </summary>
        /// <value>The value of primary device unit id.</value>
        [Persistent]
        [DataMember]
        public string UnitId
        {
            get
            {
                return unitId;
            }

            set
            {
                // OnModified fires only on a real change, so assigning the same string records no
                // modification. The comparison is ordinal, so a change in case alone still counts
                // as a change.
                if (unitId != value)
                {
                    string current = unitId;
                    unitId = value;
                    OnModified("UnitId", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets the secondary server.
        /// </summary>
        /// <value>The secondary server.</value>
        [Persistent]
        public ICommunicationMappingServer SecondaryServer
        {
            get
            {
                Contract.AcceptAlways();
                return secondaryServer?.Value;
            }

            set
            {
                // The field stores value as ServerResource, so null (clearing it) or a value of
                // another type is stored as null.
                Contract.Requires(value is ServerResource);
                if (secondaryServer != new Reference<ICommunicationMappingServer>(value))
                {
                    // The old value is captured before the field is overwritten, because
                    // OnModified receives both the new and the previous value.
                    var current = secondaryServer?.Value;
                    secondaryServer = new Reference<ICommunicationMappingServer>(value as ServerResource);
                    OnModified("SecondaryServer", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets the primary target address.
        /// </summary>
        /// <value>The primary target address.</value>
        [DataMember]
        [Persistent]
        public string TargetAddress
        {
            get
            {
                return targetAddress;
            }

            set
            {
                // Same change guard as UnitId. Without it every assignment would mark the entity
                // as modified.
                if (targetAddress != value)
                {
                    string current = targetAddress;
                    targetAddress = value;
                    OnModified("TargetAddress", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets the target service handler.
        /// </summary>
        /// <value>The target service handler.</value>
        [Persistent]
        public ServiceHandler TargetServiceHandler
        {
            get
            {
                return targetServiceHandler;
            }

            set
            {
                // Reference comparison. Only a different handler instance raises OnModified.
                if (targetServiceHandler != value)
                {
                    var currentHandler = (ServiceHandler)targetServiceHandler;
                    targetServiceHandler = value;
                    OnModified("TargetServiceHandler", value, currentHandler);
                }
            }
        }

        /// <summary>
        /// Gets or sets the alternate target address.
        /// </summary>
        /// <value>The alternate target address.</value>
        [DataMember]
        [Persistent]
        public string TargetAddressB
        {
            get
            {
                return targetAddressB;
            }

            set
            {
                // Alternate address follows the same change rule as the primary address.
                if (targetAddressB != value)
                {
                    string current = targetAddressB;
                    targetAddressB = value;
                    OnModified("TargetAddressB", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets the target secondary service handler.
        /// </summary>
        /// <value>The target secondary service handler.</value>
        [Persistent]
        public ServiceHandler TargetSecondaryServiceHandler
        {
            get
            {
                return targetSecondaryServiceHandler;
            }

            set
            {
                // Same rule as TargetServiceHandler, applied to the backup path.
                if (targetSecondaryServiceHandler != value)
                {
                    var currentHandler = (ServiceHandler)targetSecondaryServiceHandler;
                    targetSecondaryServiceHandler = value;
                    OnModified("TargetSecondaryServiceHandler", value, currentHandler);
                }
            }
        }
        #endregion

    }
}
