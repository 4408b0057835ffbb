using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Events;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology
{
   /// <summary>
   /// station node entity
   /// </summary>
   [Persistible]
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
   public class StationNode : EthernetBaseEntity, IEngine, ICreatorEx<NetworkInterfaceCard, StationNode>, IDeletable<StationNode>, IDeletor<NetworkInterfaceCard>
   {
      #region Fields

      /// <summary>
      /// The port
      /// </summary>
      [Persistent]
      private long tcpListeningPort;

      /// <summary>
      /// The computer name
      /// </summary>
      [Persistent]
      private string computerName;

      /// <summary>
      /// The controller synchronize
      /// </summary>
      [Persistent]
      private ControllerSync controllerSync;

      /// <summary>
      /// The usage count
      /// </summary>
      [Persistent]
      private int usageCount;

      #endregion

      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="StationNode"/> class.
      /// </summary>
      /// <param name="identifier">The identifier.</param>
      private StationNode(string identifier)
         : base(identifier)
      {
         // Identifier is assigned here as well as passed to the base constructor, so it is set
         // before any equipment is added.
         Identifier = identifier;
         // ComputerHardware1 is added first so that it sits at Equipments[0]; the ComputerHardware
         // property, ServiceHandlers, GetServices and Evict all depend on that position.
         this.AddEquipment(new ComputerHardware("ComputerHardware1"));
         // The default of 49152 is the lowest value OnTcpListeningPortChanging accepts, so a new
         // station starts inside the valid range.
         this.TcpListeningPort = 49152;
         this.ComputerName = string.Empty;
      }

      #endregion Constructor

      #region Properties

      /// <summary>
      /// Gets or sets the port.
      /// </summary>
      /// <value>
      /// The port.
      /// </value>
      /// <exception cref="AddressNotValidException">Port value must be between 49152 and 65535</exception>
      [Persistent]
      [Trigger(TriggerOrder.Before, "OnTcpListeningPortChanging")]
      public long TcpListeningPort
      {
         get
         {
            return this.tcpListeningPort;
         }

         set
         {
            // An assignment of the current value returns early: no range check runs and no
            // OnModified is raised.
            if (this.tcpListeningPort != value)
            {
               // The range check runs before the field is written, so a rejected port throws and
               // leaves the old value in place.
               this.OnTcpListeningPortChanging("TcpListeningPort", value);
               long oldValue = this.tcpListeningPort;
               this.tcpListeningPort = value;
               // OnModified gets the new value first and the old value second; the other setters
               // use the same argument order.
               this.OnModified("TcpListeningPort", value, oldValue, true);
            }
         }
      }
      #region DataContract Serialization Members

      /// <summary> 
      /// Gets or sets the backing value of the TcpListeningPort.
      /// </summary> 
      [DataMember(Name = "TcpListeningPort")]
      private long TcpListeningPortk__BackingProperty
      {
         get
         {
            // Serialization takes the port from this member, while the empty setter discards the
            // value on deserialization, so the 49152 to 65535 check never sees a deserialized
            // value.
            return this.tcpListeningPort;

         }

         set
         {
            // nothing to do
         }
      }

      #endregion

      /// <summary>
      /// Gets or sets the computer name.
      /// </summary>
      /// <value>
      /// The computer name.
      /// </value>
      [Persistent]
      [DataMember]
      public string ComputerName
      {
         get
         {
            return this.computerName;
         }
         set
         {
            if (this.computerName != value)
            {
               string oldValue = this.computerName;
               this.computerName = value;
               this.OnModified("ComputerName", value, oldValue, true);
            }
         }
      }

      /// <summary>
      /// Called when [tcp listening port changing].
      /// </summary>
      /// <param name="propName">Name of the property.</param>
      /// <param name="value">The value.</param>
      /// <exception cref="AddressNotValidException">Port value must be between 49152 and 65535</exception>
      private void OnTcpListeningPortChanging(string propName, long value)
      {
         // The accepted range is 49152 through 65535 inclusive; for example 49151 and 65536 both
         // throw AddressNotValidException.
         if (value < 49152 || value > 65535)
         {
            throw new AddressNotValidException("Port value must be between 49152 and 65535");
         }
      }

      /// <summary>
      /// Gets the computer hardware.
      /// </summary>
      /// <value>
      /// The computer hardware.
      /// </value>
      public ComputerHardware ComputerHardware
      {
         get
         {
            // Only Equipments[0] is checked, and only if it is a ComputerHardware; an empty list
            // or some other type at index 0 gives null.
            return this.Equipments.Any() ? this.Equipments[0] as ComputerHardware : null;
         }
      }

      /// <summary>
      /// Virtual Method to Update the object with a given property and value. The newValue is a string, we will
      /// convert it to the type of the object. This is used by the RestAPI
      /// </summary>
      /// <param name="args">Update arguments</param>
      public override void Update(UpdateArgs args)
      {
         // The incoming value is always converted to a string first, so numeric properties have to
         // be parsed back from text.
         var newValue = args.NewValue.ToString();
         var actionData = new ActionData
            {
               NewValue = newValue,
               Entity = this.Identifier,
               EntityType = this.EntityType
            };

         switch (args.Expression)
         {
            case "TcpListeningPort":
               // OldValue is recorded before the setter runs, so a change notification can carry
               // the value from before the update.
               actionData.OldValue = this.TcpListeningPort.ToString();
               actionData.Attribute = "TcpListeningPort";
               // If the parsed port is out of range the setter throws at this point, and the
               // notification below is not sent.
               this.TcpListeningPort = newValue.ToLong();
               // The notification is sent only after the property was set without error.
               NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, this.Identifier);
               break;
            case "ComputerName":
               actionData.OldValue = this.ComputerName;
               actionData.Attribute = "ComputerName";
               this.ComputerName = newValue.ToString();
               NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, this.Identifier);
               break;
            default:
               // Any expression not handled here is passed to the base class, which sends no
               // notification from this method.
               base.Update(args);
               break;
         }
      }

      /// <summary>
      /// Gets the service handlers.
      /// </summary>
      /// <value>
      /// The service handlers.
      /// </value>
      public IList<ServiceHandler> ServiceHandlers
      {
         get
         {
            var servicesHandler = new List<ServiceHandler>();
            // Without ComputerHardware the result is an empty list, not null.
            if (this.ComputerHardware != null)
            {
               servicesHandler = this.ComputerHardware.PhysicalResources.OfType<ServiceHandler>().ToList();
            }

            return servicesHandler;
         }
      }

      /// <summary>
      /// Gets or sets the type of the controller synchronize.
      /// </summary>
      /// <value>
      /// The type of the controller synchronize.
      /// </value>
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
               var oldValue = this.controllerSync;
               this.controllerSync = value;
               this.OnModified("ControllerSync", value, oldValue, true);
            }
         }
      }

      /// <summary>
      /// Gets or sets the opc protocol enabled.
      /// </summary>
      /// <value>
      /// The opc protocol enabled.
      /// </value>
      [DataMember]
      public bool IsOpcProtocolSupported
      {
         get
         {
            // OPC is always supported for station node
            return true;
         }

         // Values that arrive here are ignored on purpose, because OPC support for a station node
         // is fixed to true by the getter.
         set
         {
            /* UnitedStation to drive services expose the same property from non-control engines.
               But in the case of Station node, the opc must be always up and running.
               This is used while synchronizing the services table with DataMemberContractBasedObjectSerializePolicy */
         }
      }

      /// <summary>
      /// Gets or sets the type of the usage.
      /// </summary>
      /// <value>
      /// The type of the usage.
      /// </value>
      [DataMember]
      [Persistent]
      public int UsageCount
      {
         get
         {
            return this.usageCount;
         }

         // The private setter means UsageCount changes only through RegisterUsage and
         // UnregisterUsage.
         private set
         {
            if (this.usageCount != value)
            {
               var oldValue = this.usageCount;
               this.usageCount = value;
               this.OnModified("UsageCount", value, oldValue, true);
            }
         }
      }

      #endregion Properties

      #region Public Methods and Operators
      /// <summary>
      /// Registers the usage of object
      /// </summary>
      /// <param name="purpose">Purpose</param>
      public override void RegisterUsage(string purpose)
      {
         if (string.IsNullOrWhiteSpace(purpose))
         {
            // A blank or whitespace purpose takes the lock overload with no purpose.
            this.LockForModification(this.Identifier);
         }
         else
         {
            this.LockForModification(this.Identifier, purpose);
         }

         // The lock is taken before the count changes, so a failing lock leaves the count as it
         // was.
         this.UsageCount++;
      }

      /// <summary>
      /// Unregisters the usage of object
      /// </summary>
      /// <param name="purpose">Purpose</param>
      public override void UnregisterUsage(string purpose)
      {
         if (string.IsNullOrWhiteSpace(purpose))
         {
            // Unregistering also takes a modification lock, the same as registering, because the
            // count is a persisted property.
            this.LockForModification(this.Identifier);
         }
         else
         {
            this.LockForModification(this.Identifier, purpose);
         }

         // The shown code has no floor at zero on this decrement.
         this.UsageCount--;
      }

      /// <summary>
      /// Gets a value indicating whether this station has ethernet communication interfaces..
      /// IPAddress is validated to filter the TCP/IP interfaces that are not configured.
      /// Adapter Name is used to identify the unique key.
      /// </summary>
      /// <value> 
      /// A collection of CommunicationModuleInfo. This collection includes CommunicationModuleInfo where
      /// the value is null.
      /// </value>
      public IDictionary<CommunicationModuleInfo, CommunicationModuleInfo> CommunicationModules
      {
         get
         {
            var hardware = new Dictionary<CommunicationModuleInfo, CommunicationModuleInfo>();

            foreach (var equipment in this.Equipments.OfType<NetworkInterfaceCard>())
            {
               // Only the first built-in socket of each card counts; cards with no socket, or
               // whose first address does not pass the check, are left out.
               if (equipment.BuiltInCommunicationSockets.Any() &&
                   ConfigureDeviceHelper.IsValidIpAddress(equipment.BuiltInCommunicationSockets[0].Address))
               {
                  // Every value is null, so only the keys carry data; Add throws on a duplicate
                  // key only if CommunicationModuleInfo defines its own equality.
                  hardware.Add(new CommunicationModuleInfo { Address = equipment.BuiltInCommunicationSockets[0].Address, NetworkInterfaceName = equipment.Identifier }, null);
               }
            }

            return hardware;
         }
      }

      /// <summary>
      /// Gets a value indicating whether this station has supported ethernet interfaces
      /// Returns a collection of NetworkInterfaceHardware entities that are of IP over Ethernet type.
      /// </summary>
      /// <value> 
      /// A collection of NetworkInterfaceHardware entities.
      /// </value>
      public IDictionary<CommunicationModuleInfo, CommunicationModuleInfo> OrderedCommunicationModules
      {
         get
         {
            // This returns the same dictionary as CommunicationModules and applies no ordering.
            return this.CommunicationModules;
         }
      }

      /// <summary>
      /// Gets a value indicating whether this instance has supported ethernet interfaces to use for communication between two engines during deployment.
      /// Returns a collection of Ethernet enabled CommunicationModuleInfo entities when its ethernet interfaces is connected to Ethernet Network... 
      /// </summary>
      public IDictionary<CommunicationModuleInfo, CommunicationModuleInfo> DeploymentCommunicationModules
      {
         get
         {
            var hardware = new Dictionary<CommunicationModuleInfo, CommunicationModuleInfo>();

            foreach (var equipment in this.Equipments.OfType<NetworkInterfaceCard>())
            {
               if (equipment.BuiltInCommunicationSockets.Any() &&
                   ConfigureDeviceHelper.IsValidIpAddress(equipment.BuiltInCommunicationSockets[0].Address))
               {
                  hardware.Add(new CommunicationModuleInfo { Address = equipment.BuiltInCommunicationSockets[0].Address, NetworkInterfaceName = equipment.Identifier }, null);
               }
            }

            return hardware;
         }
      }

      /// <summary>
      /// Reads the specified reader.
      /// </summary>
      /// <param name="reader">The reader.</param>
      public override void Read(IReader reader)
      {
         // The port goes through the validating setter, so a stored port outside 49152 to 65535
         // makes Read throw.
         this.TcpListeningPort = reader.Read<long>(NameOf<long>(() => this.TcpListeningPort));
         this.ComputerName = reader.Read<string>(NameOf<string>(() => this.ComputerName));
         // Own fields are read before base.Read, and Write uses the same order; the two methods
         // have to keep matching.
         base.Read(reader);
      }

      /// <summary>
      /// Writes the specified writer.
      /// </summary>
      /// <param name="writer">The writer.</param>
      public override void Write(IWriter writer)
      {
         writer.Write<long>(NameOf<long>(() => this.TcpListeningPort), this.TcpListeningPort);
         writer.Write<string>(NameOf<string>(() => this.ComputerName), this.ComputerName);
         base.Write(writer);
      }

      /// <summary>
      /// get all services used in specified engine
      /// </summary>
      /// <typeparam name="T">the type of service</typeparam>
      /// <returns>
      /// all services
      /// </returns>
      public IList<T> GetServices<T>() where T : ServiceHandler
      {
         var services = new List<T>();
         // Without ComputerHardware the result is an empty list, not null.
         if (this.ComputerHardware != null)
         {
            services = this.ComputerHardware.PhysicalResources.OfType<T>().ToList();
         }

         return services;
      }

      /// <summary>
      /// Gets the communication resources connected in network.
      /// </summary>
      /// <typeparam name="T">Type of the Communication Resource</typeparam>
      /// <param name="logicalEthernetNetwork">The logical ethernet network.</param>
      /// <returns> of CommunicationResource</returns>
      public override IList<T> GetCommunicationResourcesConnectedInNetwork<T>(LogicalEthernetNetwork logicalEthernetNetwork)
      {
         var communicationResources = new List<T>();
         foreach (var item in logicalEthernetNetwork.ConnectionPoints)
         {
            // Each resource matches on its parent's first Ethernet socket only, so that collection
            // must not be empty; a resource linked to several connection points is added once per
            // match.
            communicationResources.AddRange(this.CommunicationResources.Where(c => c.Parent.AllEthernetSockets[0] == item.CommunicationSocket).OfType<T>());
         }

         return communicationResources;
      }
      #endregion Public Methods and Operators

      #region Internal Methods

      /// <summary>
      /// Creates a engine with default configuration.
      /// </summary>
      /// <returns> StationNode entity</returns>
      public static StationNode Create()
      {
         // The identifier is made unique across all stored station nodes, with a StationNode_
         // prefix.
         return new StationNode(DatasetExtensions.UniqueString(SvcExecutionContext.Current.DataProvider.All<StationNode>(), "StationNode_", sn => sn.Identifier));
      }

      /// <summary>
      /// Creates an NetworkInterfaceCard.
      /// </summary>
      /// <param name="createHandler">The station node create handler.</param>
      /// <returns>NetworkInterfaceCard.</returns>
      public NetworkInterfaceCard Create(Func<StationNode, NetworkInterfaceCard> createHandler)
      {
         var createObject = string.Format(CultureInfo.InvariantCulture, "creating {0}", "Network interface card");
         // The station is locked before the handler runs, so the handler works on a locked
         // station.
         this.LockForModification(this.Identifier, createObject);
         var equipment = createHandler(this);
         this.AddEquipment(equipment);
         // The hardware template is applied again after each new card is added; First throws if no
         // ComputerHardware is present.
         this.Equipments.OfType<ComputerHardware>().First().ApplyTemplate();
         return equipment;
      }

      /// <summary>
      /// Check whether creation of an variable server is possible.
      /// </summary>
      /// <param name="canCreateHandler">The variables server can create handler.</param>
      /// <param name="cannotReason">The reason notes the creation is not available.</param>
      /// <returns>
      /// If variable server can be created the value is true.</returns>
      public bool CanCreate(CanCreateHandler<StationNode, NetworkInterfaceCard> canCreateHandler, out string cannotReason)
      {
         cannotReason = string.Empty;
         // A null handler means creation is allowed and cannotReason stays empty.
         return canCreateHandler == null || canCreateHandler(this, out cannotReason);
      }

      /// <summary>
      /// Evicts this instance to remove this instance from dataprovider.
      /// </summary>
      public override void Evict()
      {
         // The delete event is published before any child is evicted.
         SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, new EngineModuleChangesData { IsEngineDeleted = true });
         // ComputerHardware is dereferenced without a null check, so Evict expects the default
         // hardware to be present.
         foreach (var physicalResource in this.ComputerHardware.PhysicalResources)
         {
            // Each resource is locked for deletion before it is evicted.
            physicalResource.LockForDeletion(this.Identifier);

            physicalResource.Evict();
            NotificationHelper.SendNotification(
                "Delete",
                physicalResource.FullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} is deleted", physicalResource.Identifier),
                physicalResource.EntityType,
                false);
         }

         // The station itself is evicted only after all its physical resources are gone, and its
         // notification comes last.
         base.Evict();

         NotificationHelper.SendNotification(
             "Delete",
             this.FullPath,
             string.Format(CultureInfo.InvariantCulture, "{0} is deleted", this.Identifier),
             this.EntityType,
             false);
      }

      #endregion Internal Methods

      /// <summary>
      /// Gets the type of the entity.
      /// </summary>
      /// <value>
      /// The type of the entity.
      /// </value>
      public override string EntityType
      {
         get
         {
            return "Station Node";
         }
      }

      /// <summary>
      /// Locks the hierarchy of the entity for modification.
      /// </summary>
      public override void LockHierarchyForModification()
      {
         // The station is locked first, then each piece of equipment in turn.
         this.LockForModification(this.Identifier);

         foreach (var equipment in this.Equipments)
         {
            equipment.LockForModification(equipment.Identifier);
         }
      }

      /// <summary>
      /// Sends the move notification.
      /// </summary>
      /// <param name="oldPath">The old path.</param>
      /// <param name="targetPath">The target path.</param>
      public override void SendMoveNotification(string oldPath, string targetPath)
      {
         var description = string.Format(CultureInfo.InvariantCulture, "{0} is moved from ({1}) to ({2})", this.Identifier, oldPath, targetPath);
         NotificationHelper.SendNotification("Update", this.FullPath, description, this.EntityType, false);
         foreach (var physicalResource in this.Equipments)
         {
            // ComputerHardware does not notify for itself; each of its service handlers notifies
            // instead, while other equipment notifies directly.
            if (physicalResource is ComputerHardware)
            {
               foreach (var serviceHandler in this.ServiceHandlers)
               {
                  serviceHandler.SendMoveNotification(oldPath, targetPath);
               }
            }
            else
            {
               physicalResource.SendMoveNotification(oldPath, targetPath);
            }
         }
      }

      /// <summary>
      /// Updates the setting.
      /// </summary>
      /// <param name="controllerSync">The controller sync.</param>
      /// <param name="projectIdentifier">The project identifier.</param>
      public void SetControllerSyncStatus(ControllerSync controllerSync, string projectIdentifier, IServiceHandlerWithProjectSyncStatus serviceHandlerProjectSyncStatus)
      {
         // The status is stored first. NotSync with a blank project identifier leaves the pending
         // project as it was, and any other status clears it to empty.
         this.ControllerSync = controllerSync;
         if (controllerSync == ControllerSync.NotSync)
         {
            if (!string.IsNullOrWhiteSpace(projectIdentifier))
            {
               serviceHandlerProjectSyncStatus.ControlProjectRequireUpdate = projectIdentifier;
            }
         }
         else
         {
            serviceHandlerProjectSyncStatus.ControlProjectRequireUpdate = string.Empty;
         }
      }

      /// <summary>
      /// Called when [identifier changing].
      /// </summary>
      /// <param name="propName">Name of the property.</param>
      /// <param name="value">The value.</param>
      /// <exception cref="IdentifierNotValidException">Identifier is not valid or unique.</exception>
      protected override void OnIdentifierChanging(string propName, string value)
      {
         // Validation is skipped when no identifier is set yet, which is the case for the first
         // assignment during construction.
         if (!string.IsNullOrEmpty(this.Identifier))
         {
            // Identifier change
            ValidateIdentifier(this, value);
         }

         base.OnIdentifierChanging(propName, value);
      }

      /// <summary>
      /// Validates the identifier.
      /// </summary>
      /// <param name="stationNode">The station node.</param>
      /// <param name="newIdentifier">The new identifier.</param>
      /// <exception cref="IdentifierNotValidException">Identifier is not valid or unique.</exception>
      private static void ValidateIdentifier(StationNode stationNode, string newIdentifier)
      {
         string identifierValidationErrorMessage;
         var stationNodes = SvcExecutionContext.Current.DataProvider.All<StationNode>();

         // The identifier must be valid and at most 32 characters; an invalid one sends a
         // notification and then throws.
         if (!ValidationExtensions.IsValid(newIdentifier, true, 32, out identifierValidationErrorMessage))
         {
            // The validator's own message is replaced with this fixed text listing the rules.
            identifierValidationErrorMessage = "The identifier\n- Must start with a letter.\n- Cannot contain any special character other than underscore ( _ ).\n- Length cannot exceed 32 characters.";
            NotificationHelper.SendNotification(
             "Update",
             stationNode.FullPath,
             string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not valid."),
             "Station Node",
             false);

            throw new IdentifierNotValidException(stationNode, identifierValidationErrorMessage);
         }

         // Uniqueness is checked against every stored station node, and only after the format
         // check passes.
         if (!IdentifierValidator.IsUnique(newIdentifier, stationNode, stationNodes, out identifierValidationErrorMessage))
         {
            NotificationHelper.SendNotification(
             "Update",
             stationNode.FullPath,
             string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not unique."),
             "Station Node",
             false);
            throw new IdentifierNotValidException(stationNode, identifierValidationErrorMessage);         
         }
      }
      #region ICreatorEx<NetworkInterfaceCard,StationNode> Members

      /// <summary>
      /// Determines whether [can update] [the specified args].
      /// </summary>
      /// <param name="args">The args.</param>
      /// <param name="reasonNotUpdate">The reason not update.</param>
      /// <returns>
      ///   <c>true</c> if [can update] [the specified args]; otherwise, <c>false</c>.
      /// </returns>
      public override bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
      {
         reasonNotUpdate = string.Empty;
         return true;
      }

      #endregion

      #region IDeletable<StationNode> Members

      /// <summary>
      /// Gets the deletor.
      /// </summary>
      /// <returns>
      /// A deletor
      /// </returns>
      public IDeletor<StationNode> GetDeletor()
      {
         // Deleting a station is handled by its parent folder.
         return this.ParentFolder;
      }

      /// <summary>
      /// Gets the confirmation message.
      /// </summary>
      /// <returns>
      /// A confirmation message
      /// </returns>
      public string ConfirmationMessage()
      {
         return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", this.Identifier);
      }
      #endregion

      #region IDeletor<T> Members

      /// <summary>
      /// Performs the deletion of the given item.
      /// </summary>
      /// <param name="item">The item.</param>
      public void Delete(NetworkInterfaceCard item)
      {
         using (var record = new TransactionRecord(
             "Delete",
             item.FullPath,
             string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", item.EntityType),
             item.EntityType,
             false))
         {
            // The station is locked for modification and the card for deletion before the card is
            // removed and evicted.
            this.LockForModification(this.Identifier);
            item.LockForDeletion(item.Identifier);
            this.RemoveEquipment(item);
            item.Evict();
            // The notification uses "Station Node" as the entity type, not the card's own type.
            NotificationHelper.SendNotification(
             "Delete",
                item.FullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} is deleted", item.Identifier),
                "Station Node",
                false);

            // Complete is set only after all steps succeed, so an exception leaves the record
            // marked incomplete when it is disposed.
            record.Complete = true;
         }
      }

      /// <summary>
      /// Determines whether this instance can delete the given item.
      /// </summary>
      /// <param name="item">The item.</param>
      /// <param name="cannotDeleteReason">when deletion is not possible populates the reason.</param>
      /// <returns>
      ///   <c>true</c> if this instance [can delete] the specified item; otherwise, <c>false</c>.
      /// </returns>
      public bool CanDelete(NetworkInterfaceCard item, out string cannotDeleteReason)
      {
         cannotDeleteReason = string.Empty;
         return true;
      }
      #endregion

      #region IConnectionManager implementation

      /// <summary>
      /// Gets the ethernet devices for physical connection.
      /// </summary>
      /// <returns>The ethernet device</returns>
      public override IList<EthernetDeviceInfo> GetEthernetDevicesForPhysicalConnection()
      {
         return ConfigureDeviceHelper.FillEligibleNetwork(this.Equipments.OfType<NetworkInterfaceCard>());
      }

      /// <summary>
      /// Creates the physical connections based on feedback.
      /// </summary>
      /// <param name="feedback">The feedback.</param>
      public override void CreatePhysicalConnectionsBasedOnFeedback(IList<EthernetDeviceInfo> feedback)
      {
         ConfigureDeviceHelper.CreatePhysicalConnectionsBasedOnFeedback(feedback, this.Equipments.OfType<NetworkInterfaceCard>());
      }
      #endregion
   }
}
