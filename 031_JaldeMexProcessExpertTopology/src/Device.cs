namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using Core;
    using Core.Enums;
    using Data;
    using Data.Attribute;
    using Data.Externalization;
    using FoundationUtils;
    using Instantiation;

    /// <summary>
    /// Abstract base for equipment that owns built-in communication sockets created from its
    /// reference instance; those sockets are persisted and are only removed through DeleteChannel
    /// or Evict.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class Device : Equipment
    {
        #region Fields
        /// <summary>
        /// Built-in communication sockets are not to be edited.
        /// </summary>
        [Persistent]
        [DataMember(Name = "BuiltInCommunicationSockets")]
        References<CommunicationSocket> builtInCommunicationSockets;
        #endregion

        #region Constructors
        protected Device(string identifier)
            : base(identifier)
        {
            // Gives the socket list an empty collection before any reference instance is assigned;
            // OnReferenceInstanceChanged only creates sockets when this list is not null.
            this.BuiltInCommunicationSockets = new List<CommunicationSocket>();
        }

        protected Device(string identifier, string templateIdentifier, string templateVersion)
            : this(identifier)
        {
            // Assigning the reference instance after the base constructor triggers
            // OnReferenceInstanceChanged, which is what creates the Ethernet sockets for a new
            // device.
            this.ReferenceInstance = TopologyInstance.Create(identifier, templateIdentifier, templateVersion);
        }

        protected Device(string identifier, TopologyInstance topologyInstance)
            : this(identifier)
        {
            this.ReferenceInstance = topologyInstance;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets all communication sockets which are automatically added by the creation of the object without any possibility to delete them.
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<CommunicationSocket> BuiltInCommunicationSockets
        {
            get
            {
                // Callers get a read-only wrapper, so sockets can only be added through
                // CreateChannel and removed through DeleteChannel.
                return new ReadOnlyCollection<CommunicationSocket>(this.builtInCommunicationSockets);
            }

            private set
            {
                if (!ReferenceEquals(this.builtInCommunicationSockets, value))
                {
                    var old = this.builtInCommunicationSockets;
                    // The list is rewrapped with this device as owner and the property name, and
                    // OnModified is raised with both the old and the new list.
                    this.builtInCommunicationSockets = new References<CommunicationSocket>(value, this, NameOf(() => this.BuiltInCommunicationSockets));
                    OnModified(NameOf(() => this.BuiltInCommunicationSockets), value, old);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device has at least one built-in ethernet communication socket.
        /// </summary>
        public bool HasEthernetCommunicationSocket
        {
            get { return this.builtInCommunicationSockets != null && this.builtInCommunicationSockets.OfType<EthernetSocket>().Any(); }
        }

        /// <summary>
        /// Gets all ethernet sockets.
        /// </summary>
        public override IList<EthernetSocket> AllEthernetSockets
        {
            get
            {
                var list = base.AllEthernetSockets;
                foreach (var ethernetSocket in this.builtInCommunicationSockets.OfType<EthernetSocket>())
                {
                    list.Add(ethernetSocket);
                }

                return list;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called when one of the exposed parameter is updated.
        /// </summary>
        /// <param name="parameterFullPath">The parameter full path.</param>
        /// <param name="value">The new value.</param>
        protected override void OnInstanceParameterUpdated(string parameterFullPath, string value)
        {
            // The flag is held for the whole update, including ApplyTemplate, and is cleared
            // even when an exception is thrown.
            this.HasImplicitParameterHandled = true;
            try
            {
                switch (parameterFullPath)
                {
                    case "$Name":
                        this.Identifier = this.ReferenceInstance.Identifier;
                        break;
                    case "$Description":
                        this.Description = this.ReferenceInstance.Description;
                        break;
                    case "$Area":
                        this.Area = this.ReferenceInstance.Area;
                        break;
                    case "IPAddress":
                        // IP address and subnet mask always go to the first built-in socket, and are
                        // ignored if it is not Ethernet or the list is empty.
                        var socket1 = this.builtInCommunicationSockets.Count > 0 ? this.builtInCommunicationSockets[0] as EthernetSocket : null;
                        if (socket1 != null)
                        {
                            socket1.Address = value;
                        }

                        break;
                    case "SubnetMask":
                    // Both spellings of the subnet parameter name are accepted and update the same
                    // socket.
                    case "SubNetMask":
                        var socket2 = this.builtInCommunicationSockets.Count > 0 ? this.builtInCommunicationSockets[0] as EthernetSocket : null;
                        if (socket2 != null)
                        {
                            socket2.SubnetMask = value;
                        }

                        break;
                }

                // The template is applied after every parameter update, including parameter names not
                // matched by any case above.
                this.ApplyTemplate();
            }
            finally
            {
                this.HasImplicitParameterHandled = false;
            }
        }

        /// <summary>
        /// Creates a new channel.
        /// A channel has to match with a <see cref="CommunicationSocket"/> of a device type.
        /// </summary>
        /// <typeparam name="T">TheType of the device's communication socket.</typeparam>
        /// <returns>A communication channel.</returns>
        public T CreateChannel<T>() where T : CommunicationSocket
        {
            // The non-public constructor is allowed, so socket types do not need a public
            // parameterless constructor.
            var channel = (T)Activator.CreateInstance(typeof(T), true);

            // The number is the count of existing sockets of the same type. With two Ethernet
            // sockets already present, the new one gets 2. Numbers can repeat after a delete.
            channel.Number = this.builtInCommunicationSockets.OfType<T>().Count();
            channel.Parent = this; // default parent is the device itself.
            var ethChannel = channel as EthernetSocket;
            // Template IP and subnet values are copied only when they are non-empty, so empty
            // template values keep the socket defaults.
            if (ethChannel != null && ethChannel.ParentReferenceInstance != null)
            {
                var ipInstanceParameter = ethChannel.ParentReferenceInstance.GetExposedParameter("IPAddress");
                var subnetInstanceParameter = ethChannel.ParentReferenceInstance.GetExposedParameter("SubnetMask");

                if (ipInstanceParameter != null && !string.IsNullOrEmpty(ipInstanceParameter.Value))
                {
                    ethChannel.Address = ipInstanceParameter.Value;
                }

                if (subnetInstanceParameter != null && !string.IsNullOrEmpty(subnetInstanceParameter.Value))
                {
                    ethChannel.SubnetMask = subnetInstanceParameter.Value;
                }
            }

            // The socket is added only after it is fully set up, so its own Number is not included
            // in the count above.
            this.builtInCommunicationSockets.Add(channel);
            return channel;
        }

        /// <summary>
        /// Deletes the specified <see cref="CommunicationSocket"/> validating the DCE's State.
        /// </summary>
        /// <param name="communicationSocket">The communication socket to delete</param>
        public void DeleteChannel(CommunicationSocket communicationSocket)
        {
            // The socket is removed from the list before it is evicted, so nothing evicted stays
            // visible through BuiltInCommunicationSockets.
            this.builtInCommunicationSockets.Remove(communicationSocket);
            communicationSocket.Evict();
        }

        /// <summary>
        /// Evicts this instance including all aspects 
        /// </summary>
        public override void Evict()
        {
            // delete in the reverse order, otherwise indices are wrong.
            foreach (var socket in this.builtInCommunicationSockets.Reverse())
            {
                var ethernetSocket = socket as EthernetSocket;

                // Remove connections if exists.
                if (ethernetSocket != null && ethernetSocket.ConnectedNetwork != null)
                {
                    // Warn: Should remove all physical connection on the entire CloseCoupling before deleting the specified physical connection.
                    var connectionPoint = ethernetSocket.ConnectionPoint;
                    // The physical connection is removed before the socket is deleted, so the
                    // network does not keep a point that belongs to a deleted socket.
                    connectionPoint.Network.DeletePhysicalConnection(connectionPoint);
                }

                this.DeleteChannel(socket);
            }

            // The base eviction runs only after every built-in socket has been removed.
            base.Evict();
        }

        /// <summary>
        /// Called when the reference instance is changed the device updates the built-in communication sockets.
        /// </summary>
        protected override void OnReferenceInstanceChanged(string propName, TopologyInstance oldValue)
        {
            base.OnReferenceInstanceChanged(propName, oldValue);

            if (this.builtInCommunicationSockets != null)
            {
                // The null check skips socket creation while base construction is still running,
                // before the list field has been set.
                this.CreateEthernetCommunicationSockets();
            }
        }

        /// <summary>
        /// Creates the ethernet communication sockets based on the reference instance.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Scope = "member", Justification = "OK to suppress since can't change the logic")]
        protected virtual void CreateEthernetCommunicationSockets()
        {
            // One Ethernet socket is created for each exposed Modbus TCP interface whose template
            // is the Ethernet device; the loop variable itself is not used.
            var interfaces = from @interface in this.ReferenceInstance.ExposedInterfaces
                where @interface.InterfaceType == InterfaceType.TcpIpModbus && @interface.TemplateIdentifier == "$EthernetDevice"
                select @interface;

            foreach (var @interface in interfaces)
            {
                this.CreateEthernetCommunicationSocket();
            }
        }

        /// <summary>
        /// Create the default ethernet communication socket.
        /// </summary>
        protected void CreateEthernetCommunicationSocket()
        {
            var ethernetSocket = this.CreateChannel<EthernetSocket>();

            // In case we are in offline we have <physical resource> device in topology without any link with communication resource.
            // We assume that we always have 1 ethernet resource (master) so we link our communication socket on it.
            var physicalResource = this.PhysicalResources.OfType<MbTcpClient>().FirstOrDefault();
            // When no Modbus TCP client resource exists, the socket is left unlinked.
            if (physicalResource != null)
            {
                ethernetSocket.LinkCommunicationResource(physicalResource);
            }
        }
        #endregion

        #region Serialization
        public override void Read(IReader reader)
        {
            base.Read(reader);

            // Sockets already on the device are evicted before the stored ones are loaded, so
            // reloading does not leave both sets.
            var old = (IEnumerable<CommunicationSocket>)this.builtInCommunicationSockets ?? new List<CommunicationSocket>();
            foreach (var socket in old)
            {
                socket.Evict();
            }

            this.BuiltInCommunicationSockets = reader.ReadCollectionByType<IList<CommunicationSocket>>(NameOf(() => this.BuiltInCommunicationSockets));
            // Each loaded socket is pointed back at this device as its parent, since that link is
            // not part of the stored data.
            this.builtInCommunicationSockets.ForEach(socket => socket.Parent = this);
        }

        public override void ReadComplete()
        {
            base.ReadComplete();
            this.builtInCommunicationSockets.OfType<EthernetSocket>().ForEach(socket => socket.ReadComplete());
            // A Modbus TCP server that has no socket gets linked to the first built-in socket. A
            // device with no sockets leaves it unlinked.
            foreach (var mbTcpServer in this.PhysicalResources.OfType<MbTcpServer>().Where(resource => resource.CommunicationSocket == null))
            {
                if (this.builtInCommunicationSockets.Count > 0)
                {
                    this.builtInCommunicationSockets[0].LinkCommunicationResource(mbTcpServer);
                }
            }
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write(NameOf(() => this.BuiltInCommunicationSockets), this.builtInCommunicationSockets);
        }
        #endregion
    }
}
