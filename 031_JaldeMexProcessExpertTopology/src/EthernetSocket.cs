using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Query;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Ethernet socket element.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [Persistible]
    public class EthernetSocket : CommunicationSocket, IExternalizableExtension
    {
		/// <summary>
		/// The connection point containing this Ethernet Socket.
		/// </summary>
		[Persistent][DataMember(Name = "ConnectionPoint",IsRequired = false)] 
		Reference<LogicalConnectionPoint> connectionPointReference;
		
		/// <summary>
		/// The connection point containing this Ethernet Socket.
		/// </summary>
		[Persistent]
		public LogicalConnectionPoint ConnectionPoint
		{
            get
			{      
                return connectionPointReference;
			}
            internal set
            {
				// The cast goes through the implicit conversion of the reference wrapper, so the
				// comparison is by entity; an equal value raises no modification event.
				if (connectionPointReference != (LogicalConnectionPoint)value) { LogicalConnectionPoint oldValue = connectionPointReference; connectionPointReference = (LogicalConnectionPoint)value; OnModified("ConnectionPoint", value, oldValue, true); }
            }
		}
		
		/// <summary>
		/// The mask of the sub network of the internet protocol address.
		/// </summary>
		[Persistent]
		string subnetMask;
		
		/// <summary>
		/// The mask of the sub network of the internet protocol address.
		/// </summary>
		[Trigger(TriggerOrder.UnPlanned, "OnSubnetMaskChanging")]
		[Persistent]
		public string SubnetMask
		{
			get
			{      
				return subnetMask;
			}
			set
			{
				var self = this;
				// Validation runs before the field changes, so a rejected mask throws and leaves
				// the old value and no modification event behind.
				if (subnetMask != value) { 
      				self.OnSubnetMaskChanging("SubnetMask", value);
				string oldValue = subnetMask; subnetMask = value; OnModified("SubnetMask", value, oldValue, true); }
			}
		}

		/// <summary>
		/// The network this physical connection belongs to.
		/// </summary>
		public LogicalEthernetNetwork ConnectedNetwork
		{
			get
			{
			    LogicalEthernetNetwork result = null;

                LogicalConnectionPoint connectionPoint = ConnectionPoint;
                if (connectionPoint != null)
                {
                    result = connectionPoint.Network;
                }

                return result;
			}
		}

        /// <summary>
        /// The topology instance linked to this Ethernet socket.
        /// </summary>
        public TopologyInstance ParentReferenceInstance
        {
            get
            {
                TopologyInstance result = null;

                ITemplatizedTopologyEntity parent = Parent;
                if (parent != null)
                {
                    result = parent.ReferenceInstance;
                }

                return result;
            }
        }

        /// <summary>
        /// The event-handler catching the changing of the address property.
        /// </summary>
        /// <param name="propName">The name of the property.</param>
        /// <param name="value">The new value of the property.</param>
        protected override void OnAddressChanging(string propName, string value)
        {
            // An empty address is allowed only while the socket is not connected to a network; a
            // connected socket must keep an address.
            if (!string.IsNullOrEmpty(value))
            {
                if (!ConfigureDeviceHelper.IsValidIpAddress(value))
                {
                    NotificationHelper.SendNotification("Update", Parent.FullPath, String.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid IP Address", value), "Device");
                    throw new AddressNotValidException(String.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid IP Address", value));
                }

                // Uniqueness and the "0." rule are checked only for a connected socket, since the
                // network is what defines the scope of uniqueness.
                if (ConnectionPoint != null)
                {
                    LogicalEthernetNetwork network = ConnectionPoint.Network;
                    // The socket itself is passed so that its own current address does not count
                    // as a duplicate.
                    if (!network.IsIpAddressUniqueness(value, this))
                    {
                        var message = String.Format(CultureInfo.InvariantCulture, "'{0}' is already used on Ethernet network '{1}'", value, network.Identifier);
                        NotificationHelper.SendNotification("Update", Parent.FullPath, message, "Device");
                        throw new AddressNotUniqueException(message);
                    }

                    if (value.StartsWith("0.", StringComparison.OrdinalIgnoreCase))
                    {
                        NotificationHelper.SendNotification("Update", Parent.FullPath, String.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid IP Address", value), "Device");
                        throw new AddressNotValidException(String.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid IP Address", value));
                    }
                }
            }
            else if (ConnectionPoint != null)
            {
                NotificationHelper.SendNotification("Update", Parent.FullPath, "IP Address cannot be removed when a physical connection to Ethernet network exists", "Device");
                throw new AddressNotValidException(String.Format(CultureInfo.InvariantCulture, "IP Address cannot be removed when a physical connection to Ethernet network exists"));
            }
        }

        /// <summary>
        /// The event-handler catching the changing of the subnet mask.
        /// </summary>
        /// <param name="propName">The name of the property.</param>
        /// <param name="value">The new value of the property.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "propName usage is not required as it is always called from sigle property changing event")]
        private void OnSubnetMaskChanging(string propName, string value)
        {
            // An empty or null mask clears the setting without validation.
            if (!string.IsNullOrEmpty(value) && !ConfigureDeviceHelper.IsValidSubnetMask(value))
            {
                NotificationHelper.SendNotification("Update", Parent.FullPath, String.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid subnet mask", value), "Device");
                throw new AddressNotValidException(String.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid subnet mask", value));
            }
        }

		/// <summary>
		/// Gets or sets the identifier of the logical connection point.
		/// </summary>
		internal string ConnectionPointIdentifier { get; set; }

		/// <summary>
		/// Reads this externalizable from its specified <see cref="IReader" />.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		public override void Read(IReader reader)
		{
			base.Read(reader);
			// Only the network identifier is read here; the connection itself is rebuilt in
			// ReadComplete, once the network entity can be looked up.
			ConnectionPointIdentifier = reader.Read<string>(Entity.NameOf<LogicalConnectionPoint>(() => ConnectionPoint));
			SubnetMask = reader.Read<string>(Entity.NameOf<string>(() => SubnetMask));
		}

		/// <summary>
		/// Allow to execute some code on an object after a deserialization process.
		/// </summary>
		public void ReadComplete()
		{
			// A missing mask falls back to the reference instance parameter, tried first as
			// "SubnetMask" and then as "SubNetMask".
			if (String.IsNullOrWhiteSpace(SubnetMask)
				&& Parent != null && Parent.ReferenceInstance != null)
			{
				string value = Parent.ReferenceInstance.GetParameterValue("SubnetMask");
				if (String.IsNullOrEmpty(value))
				{
					value = Parent.ReferenceInstance.GetParameterValue("SubNetMask");
				}
				SubnetMask = value;
			}

			if (ConnectionPointIdentifier == null)
			{
				return;
			}

			// The stored identifier names a network, not a connection point, matching what Write
			// emits.
			var network = SvcExecutionContext.Current.DataProvider
				.First<LogicalEthernetNetwork>("Identifier = ?", ConnectionPointIdentifier);

			if (network != null)
			{
				// Connecting goes through the network so the socket's connection point is created
				// there; an unknown network leaves the socket unconnected.
				network.CreatePhysicalConnection(this);
			}
		}


		/// <summary>
		/// Writes this externalizable to its specified <see cref="IWriter" />.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		public override void Write(IWriter writer)
		{
			base.Write(writer);
            // Writes the network identifier, or null when there is no connection point or network,
            // under the ConnectionPoint name.
            writer.Write(Entity.NameOf<LogicalConnectionPoint>(() => ConnectionPoint), ConnectionPoint == null ? null : (ConnectionPoint.Network == null ? null : ConnectionPoint.Network.Identifier));
			writer.Write(Entity.NameOf<string>(() => SubnetMask), SubnetMask);
		}

		/// <summary>
		/// The serialized subnet mask; incoming values are ignored.
		/// </summary>
		[DataMember(Name = "SubnetMask")]
		private string SerializedSubnetMask
		{
			// Data contract output exposes the mask, while the empty setter discards incoming
			// values so deserialization cannot bypass validation.
			get
			{
				return subnetMask;
			}
			set
			{
			}
		}
	}
}
