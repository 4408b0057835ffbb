namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;

    using JaldeMex.ProcessExpert.Topology.Events;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;

    /// <summary>
    /// Based on IP addressing a device IOServer will have a unique station identifier associated to it. Model maintains station addressing as
    /// well as generate configurations associated to this node for devices.
    /// </summary>
    /// <seealso cref="ServerResource" />
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class IoDeviceServer : ServerResource
    {
        #region Persisted Fields

        /// <summary>
        /// The <see cref="UnitId"/> attribute.
        /// </summary>
        [Persistent]
        private string unitId;

        /// <summary>
        /// Persisted, but exposed to data contracts through the IsNuaModuleSupport property.
        /// </summary>
        [Persistent]
        private bool isNuaModuleSupport;

        #endregion

        #region Properties
        /// <summary>
        /// The post trigger and the direct call in the setter both name OnUnitIdChanged.
        /// </summary>
        [Trigger(TriggerOrder.Post, "OnUnitIdChanged")]
        [Persistent]
        public string UnitId
        {
            get
            {
                return this.unitId;
            }

            set
            {
                // Only a real change raises events, so rereading the same unit id publishes
                // nothing.
                if (this.unitId != value)
                {
                    string oldValue = this.unitId;
                    this.unitId = value;

                    this.OnModified("UnitId", value, oldValue);
                    // Publishes the old and new unit id after the field is already updated.
                    this.OnUnitIdChanged("UnitId", oldValue);
                }
            }
        }

        /// <summary>
        /// Enables or disables NUA support in communication configuration.
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsNuaModuleSupport
        {
            get
            {
                return this.isNuaModuleSupport;
            }

            set
            {
                if (this.isNuaModuleSupport != value)
                {
                    var oldValue = this.isNuaModuleSupport;
                    this.isNuaModuleSupport = value;
                    this.OnModified("IsNuaModuleSupport", value, oldValue);
                }
            }
        }
        #endregion

        #region Constructors

        public IoDeviceServer(Equipment parent)
            : base(parent)
        {
            // Setting false on a new object does not raise OnModified, because the field is
            // already false.
            this.IsNuaModuleSupport = false;
        }
        #endregion
        #region OnChangeHandlers

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Trigger signature required specified paarmeters")]
        private void OnUnitIdChanged(string propName, string oldValue)
        {
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, new IoDeviceServerChangedEvent(oldValue, this.UnitId));
        }

        #endregion
        #region External Methods

        /// <summary>
        /// Reads the module from data reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Reading goes through the setter, so loading a different unit id publishes a change
            // event.
            this.UnitId = reader.Read<string>("UnitId");
            // Read in the same order that Write uses; the order must match.
            this.IsNuaModuleSupport = reader.Read<bool>("IsNuaModuleSupport");
        }

        /// <summary>
        /// Writes the module to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write<string>("UnitId", this.UnitId);
            writer.Write<bool>("IsNuaModuleSupport", this.IsNuaModuleSupport);
        }
        #endregion

        #region Derived from BaseEntity

        /// <summary>
        /// Exposes the unit identifier to data contract serialization.
        /// </summary>
        [DataMember(Name = "UnitId")]
        private string UnitIdk__BackingProperty
        {
            // Lets data contracts serialize the unit id under the name "UnitId" without going
            // through the public setter and its events.
            get
            {
                return this.unitId;
            }

            // The setter is here to work around a serialization issue.
            set { }
        }
        #endregion Derived from BaseEntity
    }
}
