using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology.Queries;
using Template = JaldeMex.ProcessExpert.Templatization.Template;
using Domain = JaldeMex.ProcessExpert.Templatization.Domain;


namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Class representing an Ethernet device.
    /// </summary>
    [Persistible, DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class LogicalEthernetNetwork : TopologyRootEntity, ITemplatizedTopologyEntity, IDeletable<LogicalEthernetNetwork>
    {

        /// <summary>
        /// Set only while an implicit parameter update is being handled, so the Identifier,
        /// Description and Area change hooks do not write the same value back into the reference
        /// instance.
        /// </summary>
        private bool hasImplicitParameterHandled;


        [DataMember(Name = "ReferenceInstance")]
        [Persistent]
        private Reference<TopologyInstance> referenceInstance;
        [DataMember(Name = "ConnectionPoints")]
        [Persistent]
        private References<LogicalConnectionPoint> connectionPoints;

        /// <summary>
        /// Instance parameters captured in Read and applied in ReadComplete, once every referenced
        /// entity has been loaded.
        /// </summary>
        private IList<ParameterRecord> parameters;

        /// <summary>
        /// The reference instance is created from the template's identifier and formatted version
        /// and takes the network identifier as its own.
        /// </summary>
        private LogicalEthernetNetwork(Template template, string identifier)
            : base(identifier)
        {
            Identifier = identifier;
            ConnectionPoints = new List<LogicalConnectionPoint>();
            ReferenceInstance = TopologyInstance.Create(identifier, template.Identifier, Value.Format(template.Version));
        }

        /// <summary>
        /// The network instance associated with this logical ethernet network entity
        /// </summary>
        [Persistent]
        public TopologyInstance ReferenceInstance
        {
            get { return referenceInstance; }
            private set
            {
                if(referenceInstance!=(value))
                {
                    var oldPropertyValue = referenceInstance;
                    referenceInstance = (value);
                    this.OnModified("ReferenceInstance", value, oldPropertyValue, true);
                }
            }
        }

        /// <summary>
        /// The list of connection points on this logical ethernet network
        /// </summary>
        [Persistent]
        public IList<LogicalConnectionPoint> ConnectionPoints
        {
            get { return connectionPoints; }
            private set
            {
                if(!object.ReferenceEquals(connectionPoints,value))
                {
                    var oldPropertyValue = connectionPoints;
                    // The incoming list is wrapped in a References collection owned by this entity
                    // under "ConnectionPoints", so Add and Remove on the property go through that
                    // wrapper and not the caller's list.
                    connectionPoints = new References<LogicalConnectionPoint>(value,this,"ConnectionPoints",false);
                    this.OnModified("ConnectionPoints", value, oldPropertyValue, true);
                }
            }
        }

        public static LogicalEthernetNetwork Create(Template template)
        {
            // Builds the next free name with the "EthernetNetwork_" prefix from the identifiers of
            // all existing networks.
            string itemUniqueName = SvcExecutionContext.Current.DataProvider.All<LogicalEthernetNetwork>()
                .UniqueString("EthernetNetwork_", network => network.Identifier);

            return new LogicalEthernetNetwork(template, itemUniqueName);
        }

        public static LogicalEthernetNetwork Create(string identifier, Template template)
        {
            return new LogicalEthernetNetwork(template, identifier);
        }

        public static LogicalEthernetNetwork Create()
        {
            Template socketTemplate = Domain.GetLatestTemplate("$EthernetNetwork");
            return Create(socketTemplate);
        }

        /// <summary>
        /// Method to update the value for instance parameter
        /// </summary>
        /// <param name="parameterFullPath">the instance parameter name relative to the network</param>
        /// <param name="value">the value assigned to the parameter</param>
        public void ConfigureInstanceParameter(string parameterFullPath, string value)
        {
            ReferenceInstance.SetParameterValue(parameterFullPath, value);
            // The value is read back from the instance, not taken from the argument, so the
            // handler sees the value the instance actually stored.
            OnImplicitParameterUpdated(parameterFullPath, ReferenceInstance.GetParameterValue(parameterFullPath));
        }

        /// <summary>
        /// Method to update the value for multiple instance parameters
        /// </summary>
        /// <param name="parameterValuePairs">list of parameters and their values</param>
        public void ConfigureInstanceParameters(IEnumerable<Tuple<string, string>> parameterValuePairs)
        {
            ReferenceInstance.SetParameterValues(parameterValuePairs, OnImplicitParameterUpdated);
        }

        private void OnImplicitParameterUpdated(string parameterFullPath, string value)
        {
            // The flag is raised only for the duration of the helper call, and is lowered again
            // even when the helper throws.
            hasImplicitParameterHandled = true;
            try
            {
                EntityUpdateHelper.OnImplicitParameterUpdated(this, parameterFullPath, value);
            }
            finally
            {
                hasImplicitParameterHandled = false;
            }
        }

        /// <summary>
        /// Method to get the list of Ethernet devices connected via this network
        /// </summary>
        /// <value>
        /// Get the list of Ethernet devices connected
        /// </value>
        public IList<Device> ConnectedDevices
        {
            get
            {
                // Sockets whose parent is not a BaseDeviceIo are dropped, so this list can be
                // shorter than ConnectionPoints.
                return ConnectionPoints
                        .Select(point => point.CommunicationSocket.Parent)
                        .OfType<BaseDeviceIo>()
                        .Cast<Device>()
                        .ToList();
            }
        }

        /// <summary>
        /// Method to get all the connected configurable IO Device
        /// </summary>
        /// <value>
        /// Get the list of connected configurable IO Devices
        /// </value>
        public IList<TopologyRootEntity> ConnectedConfigurableIoDevices
        {
            get
            {
                // Controllers are left out even when they are configurable.
                return ConnectionPoints
                        .Select(point => point.CommunicationSocket.Parent.RootEntity)
                        .Where(entity => entity is IConfigurable && !(entity is ControllerBase))
                        .ToList();
            }
        }

        /// <summary>
        /// Method to create physical connection between ethernet connection point and
        /// ethernet network
        /// </summary>
        /// <param name="communicationChannel">ethernet Channel object</param>
        public LogicalConnectionPoint CreatePhysicalConnection(CommunicationSocket communicationChannel)
        {
            // The mapping check runs before any locks are taken or the address is checked.
            IsEntityInvolvedInMapping query = new IsEntityInvolvedInMapping
            {
                Target = this,
                Identifier = Identifier
            };
            query.Execute();

            // The device is locked first and then the network, and both locks are taken before any
            // state changes.
            communicationChannel.Parent.LockForModification(communicationChannel.Parent.Identifier,
                string.Format(CultureInfo.InvariantCulture, "creating {0}",
                "physical connection(s)"), true);
            this.LockForModification(Identifier);

            string address = communicationChannel.Address;
            // The cast throws InvalidCastException when the socket is not an EthernetSocket.
            EthernetSocket channel = (EthernetSocket)(object)communicationChannel;

            // Addresses in 0.x.x.x are refused here but pass CanCreatePhysicalConnection, so the
            // pre-check and the real create can give different answers.
            if (!ConfigureDeviceHelper.IsValidIpAddress(address) || address.StartsWith("0.", StringComparison.OrdinalIgnoreCase))
            {
                throw new AddressNotValidException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid IP Address", address));
            }

            if (!IsIpAddressUniqueness(address, channel))
            {
                throw new AddressNotUniqueException(string.Format(CultureInfo.InvariantCulture, "'{0}' is already used on Ethernet network '{1}'", address, Identifier));
            }

            // The connection point is recorded on both sides, the network list and the channel,
            // before any interface link is made.
            var connectionPoint = new LogicalConnectionPoint(this, channel);
            this.ConnectionPoints.Add(connectionPoint);
            channel.ConnectionPoint = connectionPoint;

            TopologyInstance networkInstance = this.ReferenceInstance;
            // The network exposes a single Ethernet interface, so index 0 is used. The device side
            // is indexed by channel number.
            InstanceInterface networkInstanceInterface = GetNetworkInterface(networkInstance, 0);

            TopologyInstance sourceInstance = channel.ParentReferenceInstance;
            // Without a parent reference instance the connection point still exists, but no
            // interface link is made and no notification is sent.
            if (sourceInstance != null)
            {
                InstanceInterface sourceNetworkInstanceInterface = GetNetworkInterface(sourceInstance, communicationChannel.Number);
                if (sourceNetworkInstanceInterface != null)
                {
                    string identifier = InterfaceLinkHelper.CreatePhysicalLinkIdentifier(this.ReferenceInstance, sourceInstance);
                    Instantiation.Domain.CreateInterfaceLink(networkInstance, networkInstanceInterface, sourceInstance, sourceNetworkInstanceInterface)
                        .Identifier = identifier;
                }

                NotificationHelper.SendNotification("Create", FullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} created between {1} and {2}",
                    "Physical Connection", sourceInstance.Identifier, networkInstance.Identifier),
                    "Device", false);
            }

            return connectionPoint;
        }

        /// <summary>
        /// Method to delete physical connection between ethernet device and ethernet network
        /// </summary>
        /// <param name="connectionPoint">ethernet network connection point object</param>
        public void DeletePhysicalConnection(LogicalConnectionPoint connectionPoint)
        {
            IsEntityInvolvedInMapping query = new IsEntityInvolvedInMapping
            {
                Target = this,
                Identifier = Identifier
            };
            query.Execute();

            this.LockForModification(Identifier);
            Device device = connectionPoint.CommunicationSocket.Parent;
            device.LockForModification(device.Identifier);


            EthernetSocket channel = connectionPoint.CommunicationSocket;
            TopologyInstance sourceInstance = channel.ParentReferenceInstance;

            if (sourceInstance != null)
            {
                InstanceInterface sourceNetworkInstanceInterface = GetNetworkInterface(sourceInstance, channel.Number);
                if (sourceNetworkInstanceInterface != null)
                {
                    // The links are copied with ToList because deleting a link changes the
                    // collection being enumerated.
                    foreach (InterfaceLink interfaceLink in sourceNetworkInstanceInterface.InterfaceLinks.ToList())
                    {
                        Instantiation.Domain.DeleteInterfaceLink(interfaceLink);
                    }
                }
            }

            // The channel's back-reference is cleared before the point is removed and evicted.
            channel.ConnectionPoint = null;
            this.ConnectionPoints.Remove(connectionPoint);
            
            connectionPoint.Evict();
          
            
            // The notification reads through connectionPoint after Evict, so the point's
            // CommunicationSocket and Network must still be readable once it is evicted.
            NotificationHelper.SendNotification("Delete", FullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} deleted between {1} and {2}",
                "Physical Connection", connectionPoint.CommunicationSocket.ParentReferenceInstance.FullPath,
                connectionPoint.Network.Identifier), "Device", false);
        }

        /// <summary>
        /// Method to check if a physical connection between ethernet connection point and
        /// ethernet network can be created
        /// </summary>
        /// <param name="communicationChannel">ethernet communication channel </param>
        /// <param name="errorMessage">error message to be displayed if physical connection cannot be created</param>
        /// <returns>
        /// Returns <c> true if physical connection between can be created otherwise returns false</c>.
        /// </returns>
        public bool CanCreatePhysicalConnection(EthernetSocket communicationChannel, out string errorMessage)
        {
            bool canConnect = true;
            errorMessage = string.Empty;
            string address = communicationChannel.Address;
            if (!ConfigureDeviceHelper.IsValidIpAddress(address))
            {
                errorMessage = "Invalid IP Address";
                canConnect = false;
            }

            else if (!IsIpAddressUniqueness(address, communicationChannel))
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "'{0}' is already used on Ethernet network '{1}'", address, Identifier);
                canConnect = false;
            }
            return canConnect;
        }

        private static InstanceInterface GetNetworkInterface(TopologyInstance instance, int channelNumber)
        {
            // Selects the N-th "$EthernetDevice" interface, with N taken from the channel number.
            // It returns null when there are fewer, and callers skip linking in that case.
            return instance.ExposedInterfaces.Where(@interface =>
                @interface.TemplateIdentifier == "$EthernetDevice")
                .ElementAtOrDefault(channelNumber);
        }

        /// <summary>
        /// Method to check if the IP address is unique
        /// </summary>
        /// <param name="address">IP address to be checked</param>
        /// <param name="channel">the channel for which the IP address configured</param>
        /// <returns>boolean value indicating the IP address is unique</returns>
        public bool IsIpAddressUniqueness(string address, EthernetSocket channel)
        {
            bool isUnique = true;
            // IPAddress.Parse throws FormatException for a malformed address, so callers check
            // validity first. Stored addresses on connected channels are parsed the same way.
            var ipAddress = IPAddress.Parse(address);
            foreach (LogicalConnectionPoint linkConnectionPoint in ConnectionPoints)
            {
                EthernetSocket connectedChannel = linkConnectionPoint.CommunicationSocket;
                IPAddress LinkAddress = IPAddress.Parse(connectedChannel.Address);
                // A loopback address is never reported as a duplicate. The channel's own entry is
                // skipped, so re-checking an already connected channel still passes.
                if (!IPAddress.IsLoopback(ipAddress) && connectedChannel != channel && LinkAddress.Equals(ipAddress))
                {
                    isUnique = false;
                    break;
                }
            }
            return isUnique;
        }
        
        /// <summary>
        /// Update the logical ethernet network's template to the latest version
        /// </summary>
        /// <param name="deletedInterfaceLinks">the interface links that will be deleted</param>
        public void UpdateTemplate(out IList<InterfaceLink> deletedInterfaceLinks)
        {
            deletedInterfaceLinks = new List<InterfaceLink>();

            if (ReferenceInstance != null)
            {
                Template latestTemplate = Domain.GetLatestTemplate(ReferenceInstance.TemplateIdentifier);
                // The template is updated only when the versions differ. An older "latest" version
                // would still trigger the update.
                if (latestTemplate.Version != ReferenceInstance.Template.Version)
                {
                    ReferenceInstance.UpdateTemplate(latestTemplate.Identifier, latestTemplate.Version.ToString(), out deletedInterfaceLinks);
                }
            }
        }

        public override void Evict()
        {
            if (EntityState != EntityState.Evicted)
            {
                IsEntityInvolvedInMapping query = new IsEntityInvolvedInMapping
                {
                    Target = this,
                    Identifier = Identifier
                };
                query.Execute();

                // Always takes index 0, because each DeletePhysicalConnection removes that point
                // from the list.
                while (ConnectionPoints.Count > 0)
                {
                    LogicalConnectionPoint connectionPoint = ConnectionPoints[0];
                    DeletePhysicalConnection(connectionPoint);
                }

                // This clears any links left on the network instance after the per-device links
                // have been removed.
                foreach (InterfaceLink interfaceLink in ReferenceInstance.InterfaceLinks.ToList())
                {
                    Instantiation.Domain.DeleteInterfaceLink(interfaceLink);
                }

                ReferenceInstance.Evict();

                // The notification reads ReferenceInstance after its Evict, so it must come before
                // the reference is cleared.
                NotificationHelper.SendNotification("Delete", FullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} is deleted",
                        ReferenceInstance.Identifier), "Ethernet Network", false);

                ReferenceInstance = null;
                base.Evict();
            }
        }

        public override IEnumerable<ITemplatizedTopologyEntity> FetchUpdateableEntities()
        {
            List<ITemplatizedTopologyEntity> updateableEntities = new List<ITemplatizedTopologyEntity>();
            if (EntityUpdateHelper.HasNewTemplateVersion(this))
            {
                updateableEntities.Add(this);
            }
            return updateableEntities;
        }

        public virtual void UpdateTemplate(string templateIdentifier, string templateVersion, out IList<InterfaceLink> deletedInterfaceLinks)
        {
            deletedInterfaceLinks = EntityUpdateHelper.UpdateTemplate(this, templateIdentifier, templateVersion, null);
        }

        /// <summary>
        /// Gets the type of the entity
        /// </summary>
        /// <value>
        /// The type of the entity.
        /// </value>
        public override string EntityType
        {
            get
            {
                return "Ethernet Network";
            }
        }

        /// <summary>
        /// Locks all entities in the sub tree of this object for modification
        /// </summary>
        public override void LockHierarchyForModification()
        {
            this.LockForModification(Identifier);
        }
        public override void SendMoveNotification(string oldPath, string targetPath)
        {
            var notificationMessage = string.Format(CultureInfo.InvariantCulture,
    "{0} ({1} [{2}]) is moved from ({3}) to ({4})",
    ReferenceInstance.Identifier,
    ReferenceInstance.Template.Identifier,
    ReferenceInstance.Template.Version,
    oldPath,
    targetPath);

            NotificationHelper.SendNotification("Update", FullPath, notificationMessage, this.EntityType, false);
        }
        

        /// <summary>
        /// method used to check if the entity can be updated
        /// </summary>
        /// <returns>True if entity can be updated</returns>
        public bool CanUpdate()
        {
            Template latestTemplate = Domain.GetLatestTemplate(ReferenceInstance.Template.Identifier);
            Version v =ReferenceInstance.Template.Version;
            // Strictly greater: an equal version means no update is available.
            return latestTemplate.Version.CompareTo(v) > 0;
        }

        /// <summary>
        ///  gets the deletor instance of the entity
        /// </summary>
        /// <returns>Returns the deletor instance</returns>
        public IDeletor<LogicalEthernetNetwork> GetDeletor()
        {
            return this.ParentFolder;
        }

        /// <summary>
        /// Gets the confirmation message to ensure user to confirm delete operation
        /// </summary>
        /// <returns></returns>
        public string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", Identifier);
        }
        /// <summary>
        /// Method to check if the entity can be updated
        /// </summary>
        /// <param name="args">arguments of update function</param>
        /// <param name="reasonNotUpdate">output message</param>
        /// <returns>
        /// true if entity update operation can be potage else false.
        /// </returns>
#pragma warning disable 618
        public override bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
#pragma warning restore 618
        {
            reasonNotUpdate = string.Empty;
            return true;
        }

        /// <summary>
        /// Method to update entity properties
        /// </summary>
        /// <param name="args">arguments of update function</param>
#pragma warning disable 618
        public override void Update(UpdateArgs args)
#pragma warning restore 618
        {
            this.LockForModification(Identifier, "editing the properties", true);
            EntityUpdateHelper.UpdateTemplatizedTopologyEntity(this, args, this.EntityType);
        }

        /// <summary>
        /// Method Called when Identifier is changing for IObjectUpating.
        /// </summary>
        /// <param name="propName">Name of the property that is changing.</param>
        /// <param name="value">Value the property is changing to.</param>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            // An empty identifier is not validated, so the first name assignment during
            // construction skips validation.
            if (!string.IsNullOrEmpty(Identifier))
            {
                ValidateIdentifier(this, value);
            }
            base.OnIdentifierChanging(propName, value);
        }

        /// <summary>
        /// Method Called when identifier changed for IObjectPopertyChange.
        /// </summary>
        /// <param name="propName">Name of the property that is changing.</param>
        /// <param name="oldValue">Value that the property is changing form.</param>
        protected override void OnIdentifierChanged(string propName, string oldValue)
        {
            if (!hasImplicitParameterHandled)
            {
                ReferenceInstance?.SetParameterValue("$Name", Identifier);
            }
            base.OnIdentifierChanged(propName, oldValue);
        }

        /// <summary>
        /// Method Called when description changed for IObjectPopertyChange.
        /// </summary>
        /// <param name="propName">Name of the property that is changing.</param>
        /// <param name="oldValue">Value that the property is changing form.</param>
        protected override void OnDescriptionChanged(string propName, string oldValue)
        {
            if (!hasImplicitParameterHandled)
            {
                // The description parameter is set to the description value.
                ReferenceInstance?.SetParameterValue("$Description", Description);
            }
            base.OnDescriptionChanged(propName, oldValue);
        }

        /// <summary>
        /// Method Called when Area Changed event triggered
        /// </summary>
        /// <param name="propName">Name of the property that is changing.</param>
        /// <param name="oldValue">Value that the property is changing form.</param>
        protected override void OnAreaChanged(string propName, string oldValue)
        {
            if (!hasImplicitParameterHandled)
            {
                // Unlike the other change hooks, the base OnAreaChanged is not called here.
                ReferenceInstance?.SetParameterValue("$Area", Area);
            }
        }

        private static void ValidateIdentifier(LogicalEthernetNetwork network, string newIdentifier)
        {
            string invalidIdentifierMessage;
            var allNetwork = SvcExecutionContext.Current.DataProvider.All<LogicalEthernetNetwork>();
            // The identifier must pass IsValid with a 32-character limit. Whatever message IsValid
            // returns is replaced with the fixed explanation.
            if (!newIdentifier.IsValid(true, Constants.IdentifierAllowedLength, out invalidIdentifierMessage))
            {
                invalidIdentifierMessage = "The identifier\n- Must start with a letter.\n- Cannot contain any special character other than underscore ( _ ).\n- Length cannot exceed 32 characters.";
                NotificationHelper.SendNotification("Update", network.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not valid."), "Ethernet Network", false);
                throw new IdentifierNotValidException(network, invalidIdentifierMessage);

            }
            if (!IdentifierValidator.IsUnique(newIdentifier, network, allNetwork, out invalidIdentifierMessage))
            {
                NotificationHelper.SendNotification("Update", network.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not unique."), "Ethernet Network", false);
                throw new IdentifierNotValidException(network, invalidIdentifierMessage);
            }
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            // The connection point list starts empty on read. Persisted points are resolved
            // through the References field and not through this property.
            ReferenceInstance = reader.ReadReferenceInstance(Identifier, out parameters);
            ConnectionPoints = new List<LogicalConnectionPoint>();
        }

        public override void ReadComplete()
        {
            base.ReadComplete();
            // Parameters are applied after base completion so the reference instance is fully
            // resolved.
            ReferenceInstance.SetInstanceParameters(parameters);
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteReferenceInstance(ReferenceInstance);
        }
    }
}
