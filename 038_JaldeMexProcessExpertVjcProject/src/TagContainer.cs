/*
 * Models a tag container: a persisted group of data facets inside a cluster, with its
 * communication protocol, scan time, addressing options and a set of I/O device references.
 * Property setters raise OnModified only when a value really changes, and Read assigns through
 * them. Update applies one named edit at a time, under a modification lock and a transaction
 * record. Adding or removing devices and changing the protocol mark already generated data facets
 * out of date, and a protocol change also rewrites device addresses and the protocol of the
 * cluster's communication boards. Evict unlinks the devices before the base removal.
 */
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Generators;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// A <see cref="TagContainer"/> resides within a <see cref="Cluster"/> and acts as a container for other nested
    /// items (i.e. <see cref="ProjectFacet"/>)
    /// A <see cref="TagContainer"/> can hold most ProjectFacet (no simulator)
    /// This component is allocated to a PLC/processor
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [Persistible]
    public class TagContainer : VjcRecordContainer, IDeletable<TagContainer>
    {
        /// <summary>
        /// Backing field for ScanTime; persisted, and also written and read under the key
        /// "ScanTime".
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int scanTime;

        /// <summary>
        /// Backing field for Number; persisted, and written and read under the key "Number".
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Persistent]
        private int number;

        /// <summary>
        /// Backing field for Protocol. Its value picks the address generator, and decides whether
        /// devices get an empty address (the OPCUA variants) or an "Alias_" address.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Persistent]
        private string protocol;

        /// <summary>
        /// Serialized as "IoDevices". The private setter never stores the collection it is given;
        /// it wraps it in a References bound to this container under the name "IoDevices".
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "IoDevices")]
        private References<IoDevice> ioDevices;

        /// <summary>
        /// Holds the short code made by ConvertToOfsExtension, such as "/U". Written and read under
        /// the label "Direct TCP IP Addressing Mode".
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string ofsExtension;

        /// <summary>
        /// Starts as "Off" and is stored as free text. Written and read under the label "Supports
        /// Optimized Modbus Frames".
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string optimizeModbusValue;

        /// <summary>
        /// Starts as an empty list. The Update case "DeviceAddressPlc" changes OfsExtension, not
        /// this list.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<string> deviceAddressPlcCollection;

        /// <summary>
        /// Kept as a Reference, so the property converts between it and a Project in both
        /// directions. ClearAssocaiatedContainer sets it to null.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "AssociatedControlProject")]
        private Reference<ProcessExpert.Project.Project> associatedControlProject;

        /// <summary>
        /// Not persisted. It caches the generator for the current protocol and is rebuilt on demand
        /// by the AddressGenerator getter.
        /// </summary>
        private IAddressGenerator addressGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessExpert.Vjc.Project.TagContainer"/> class.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        public TagContainer(string identifier)
        {
            // Defaults are assigned through the public setters, so each one raises OnModified
            // against a null or zero old value.
            Identifier = identifier;
            Protocol = "OFSOPC";
            IoDevices = new References<IoDevice>();
            DeviceAddressPlcCollection = new List<string>();
            OfsExtension = "/U";
            OptimizeModbusValue = "Off";
            // EquipmentData is a plain property: it is neither persisted nor included in Write and
            // Read.
            EquipmentData = new Dictionary<long, EquipmentHierarchyData>();
            // The generator is chosen by the protocol at construction time. A later change to
            // Protocol clears it, and the AddressGenerator getter then builds a new one.
            addressGenerator = VariableAddressGeneratorFactory.GetVaraibaleAddressGenerator(Protocol);
        }

        /// <summary>
        /// Stores the scan time with which the tag container
        /// should be initialized in the PLC.
        /// </summary>
        [DataMember]
        [Persistent]
        public int ScanTime
        {
            get { return scanTime; }
            set
            {
                // The inequality check means assigning the same value, including during Read,
                // raises no modification.
                if (scanTime != value)
                {
                    var oldValue = scanTime;
                    scanTime = value;
                    OnModified("ScanTime", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the tag container number.
        /// </summary>
        /// <value>The container number.</value>
        [DataMember]
        [Persistent]
        public int Number
        {
            get { return number; }
            set
            {
                if (number != value)
                {
                    var oldValue = number;
                    number = value;
                    OnModified("Number", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Stores the Protocol used for communication between devices configured
        /// under this container and the PLC.
        /// </summary>
        [DataMember]
        [Persistent]
        public string Protocol
        {
            get { return protocol; }
            set
            {
                // String inequality is ordinal and case-sensitive, so "opcua" replacing "OPCUA"
                // counts as a change and also drops the cached generator. Read assigns Protocol
                // through this setter too.
                if (protocol != value)
                {
                    var oldValue = protocol;
                    protocol = value;
                    addressGenerator = null;
                    OnModified("Protocol", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the io devices contained in the <see cref="TagContainer"/>
        /// </summary>
        /// <value>
        /// The io devices.
        /// </value>
        [Persistent]
        public References<IoDevice> IoDevices
        {
            get { return ioDevices; }

            private set
            {
                // Reference comparison: any other collection instance counts as a change, even
                // with the same devices. The old value reported is the previous wrapper.
                if (ioDevices != value)
                {
                    var oldValue = ioDevices;
                    ioDevices = new References<IoDevice>(value, this, "IoDevices");
                    OnModified("IoDevices", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Returns the list of supported protocol.
        /// <list type="bullet">
        /// <item>OFSOPC</item>
        /// <item>OPCUA</item>
        /// <item>OPCUA Embedded</item>
        /// </list>
        /// </summary>
        private IList<string> GetSupportedProtocols()
        {
            // The current protocol is appended if it is not one of the three built-in names. For
            // example, a loaded protocol "X" gives four entries, with "X" last.
            var list = new List<string> { "OFSOPC", "OPCUA", "OPCUA Embedded" };
            if (!list.Contains(Protocol))
            {
                list.Add(Protocol);
            }

            return list;
        }

        [Persistent]
        [DataMember]
        public string OfsExtension
        {
            get { return ofsExtension; }
            set
            {
                if (ofsExtension != value)
                {
                    var oldValue = ofsExtension;
                    ofsExtension = value;
                    OnModified("OfsExtension", value, oldValue);
                }
            }
        }

        [Persistent]
        [DataMember]
        public string OptimizeModbusValue
        {
            get { return optimizeModbusValue; }
            set
            {
                if (optimizeModbusValue != value)
                {
                    string oldValue = optimizeModbusValue;
                    optimizeModbusValue = value;
                    OnModified("OptimizeModbusValue", value, oldValue);
                }
            }
        }

        [DataMember]
        [Persistent]
        public IList<string> DeviceAddressPlcCollection
        {
            get { return deviceAddressPlcCollection; }

            private set
            {
                // Reference comparison, as with IoDevices; a different list with equal contents
                // still raises a modification.
                if (deviceAddressPlcCollection != value)
                {
                    var oldValue = deviceAddressPlcCollection;
                    deviceAddressPlcCollection = value;
                    OnModified("DeviceAddressPlcCollection", value, oldValue);
                }
            }
        }

        [Persistent]
        public ProcessExpert.Project.Project AssociatedControlProject
        {
            get { return associatedControlProject; }
            set
            {
                if (associatedControlProject != value)
                {
                    // The stored Reference is cast back to a Project, so the old value reported
                    // matches the type of the new value.
                    var oldValue = (ProcessExpert.Project.Project)associatedControlProject;
                    associatedControlProject = value;
                    OnModified("AssociatedControlProject", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Add an <see cref="IoDevice"/> to the tag container, update the move facet, update the I/O Device Mode and priority
        /// </summary>
        /// <param name="ioDevice"></param>
        public void AddIoDevice(IoDevice ioDevice)
        {
            // A device already held is ignored completely: no out-of-date marking, and its mode
            // and priority stay as they are.
            if (!IoDevices.Contains(ioDevice))
            {
                IoDevices.Add(ioDevice);
                MoveDataFacetsToOutOfDate();
                UpdateProgressState(null);

                // The search includes the device just added. If that device is itself the first
                // Primary found, it keeps its current mode and priority.
                var existingPrimary = IoDevices.Where(x => x.StartupMode == Mode.Primary).FirstOrDefault();

                if (existingPrimary != null)
                {
                    if (existingPrimary.Key != ioDevice.Key)
                    {
                        // Example: A is Primary with "1" and B is Standby with "2". Adding C makes
                        // C Standby, and GetPriorityNumber returns "3".
                        ioDevice.StartupMode = Mode.Standby;
                        ioDevice.Priority = GetPriorityNumber();
                    }
                }
                else
                {
                    // With no Primary present, the new device becomes Primary with "1", even if
                    // another device already holds priority "1".
                    ioDevice.StartupMode = Mode.Primary;
                    ioDevice.Priority = "1";
                }
            }
        }

        private string GetPriorityNumber()
        {
            // Returns the smallest positive integer, as text, that no held device uses. The new
            // device is already in the list, so its own current priority counts as taken. For
            // example, priorities "1" and "3" give "2".
            var priorityNumber = 1;

            if (IoDevices.Any())
            {
                while (IoDevices.Any(ioDevice => ioDevice.Priority == priorityNumber.ToString()))
                {
                    priorityNumber += 1;
                }
            }

            return priorityNumber.ToString();
        }

        /// <summary>
        /// Remove an <see cref="IoDevice"/> from the tag container and update the move facet.
        /// </summary>
        /// <param name="ioDevice"></param>
        public void RemoveIoDevice(IoDevice ioDevice)
        {
            // Removal does not renumber priorities or promote a Standby device, even when the
            // Primary device is removed.
            IoDevices.Remove(ioDevice);
            MoveDataFacetsToOutOfDate();
            UpdateProgressState(null);
        }

        public override string EntityFullPath
        {
            // Example: with ParentFullPath "P\C" and Identifier "TC1", the path is "P\C\Tags\TC1".
            get { return ParentFullPath + @"\Tags" + @"\" + Identifier; }
        }

        public override string EntityType
        {
            get { return "Tag Container"; }
        }

        public Dictionary<long, EquipmentHierarchyData> EquipmentData { get; set; }

        public IAddressGenerator AddressGenerator
        {
            get
            {
                // Built lazily after a Protocol change has cleared the cache. A value set from
                // outside is kept only until the next protocol change.
                if (addressGenerator == null)
                {
                    addressGenerator = VariableAddressGeneratorFactory.GetVaraibaleAddressGenerator(Protocol);
                }

                return addressGenerator;
            }

            set { addressGenerator = value; }
        }

        /// <summary>
        /// ReorderProjectFacets do nothing, because tag containers don't need reorder.
        /// </summary>
        protected override void ReorderProjectFacets()
        {
            return;
        }

        protected override bool IsNewCandidate(InstanceFacet instanceFacet)
        {
            // A facet is a candidate only if its instance is valid, its template is a Data
            // template, and no tag container in the same cluster holds it yet.
            if (!instanceFacet.Instance.IsValid)
            {
                return false;
            }

            if (!(instanceFacet.Template is JaldeMex.ProcessExpert.Vjc.Templatization.Data))
            {
                return false;
            }

            // Parent.Tags is searched as a whole, so a facet already held by this container is
            // also rejected, with the same notification. Setting SkippedAssignment on the project
            // records that at least one facet was skipped.
            foreach (var tag in Parent.Tags)
            {
                if (tag.InstanceFacets.Contains(instanceFacet))
                {
                    var message = string.Format(
                        CultureInfo.InvariantCulture,
                        "Facet {0} ({1} [{2}]) is skipped because it is already assigned to {3}",
                        instanceFacet.InstanceIdentifier,
                        instanceFacet.Instance.Identifier,
                        instanceFacet.Instance.Template.Identifier,
                        tag.Identifier);

                    NotificationHelper.SendNotification(
                        "Assign",
                        EntityFullPath,
                        message,
                        EntityType);

                    ParentProject.SkippedAssignment = true;
                    return false;
                }
            }

            return true;
        }

        public override bool CheckForFacetBeforeMove(ProjectFacet sourceProjectFacet)
        {
            var result = true;

            // The source facet's parent is taken to be a TagContainer. A move within the same
            // cluster passes without the duplicate check, because the facet stays in that cluster.
            var cluster = (sourceProjectFacet.Parent as TagContainer).Parent;

            // Move to a different cluster
            if (Parent.Key != cluster.Key)
            {
                result = IsNewCandidate(sourceProjectFacet.InstanceFacet);
            }

            return result;
        }

        /// <summary>
        /// Create alarm and trend services for the newly added facets in the TagContainer.
        /// </summary>
        /// <param name="newlyAssignedProjectFacets"></param>
        protected override void CreateDefaultServices(IList<ProjectFacet> newlyAssignedProjectFacets)
        {
            // There has to be one alarm service for all projectfacets that support alarms
            if (!Parent.Services.OfType<AlarmServer>().Any())
            {
                // At most one AlarmServer is created per cluster, and only when a newly assigned
                // facet has a participant of one of these four alarm types.
                if (newlyAssignedProjectFacets.Any(f => f.ParticipantElements.Any(
                    p => p.Type == "Advanced Alarm" || p.Type == "Advanced" || p.Type == "Digital" ||
                        p.Type == "TimeStampedDigitalAlarm")))
                {
                    CreateDefaultServer<AlarmServer>();
                }
            }

            // The same rule applies to trends: one TrendServer per cluster, created on the first
            // facet that has a "Trend Tag" or "Trend" participant.
            if (!Parent.Services.OfType<TrendServer>().Any())
            {
                // There has to be one trend service for all projectfacets with a trend
                if (newlyAssignedProjectFacets.Any(facet => facet.ParticipantElements.Any(p =>
                    p.Type == "Trend Tag" || p.Type == "Trend")))
                {
                    CreateDefaultServer<TrendServer>();
                }
            }

            // The base step runs after the alarm and trend servers exist.
            base.CreateDefaultServices(newlyAssignedProjectFacets);
        }

        protected override ProjectFacet CreateProjectFacet(InstanceFacet instanceFacet)
        {
            // Every facet created for this container is a DataProjectFacet.
            // MoveDataFacetsToOutOfDate relies on this when it casts UnlockedProjectFacets.
            return new DataProjectFacet(instanceFacet)
            {
                Parent = this
            };
        }

        public override void Update(UpdateArgs args)
        {
            this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "editing the properties"), true);
            using (var transactionRecord = new TransactionRecord("Update", this.EntityFullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Tag Container"),
                this.EntityType))
            {
                // Holds the identifier as it was before this edit. Each notification is sent with
                // it, so a rename is reported under its old name.
                var oldValue = Identifier;
                var actionData = new ActionData { Entity = EntityFullPath, EntityType = EntityType, NewValue = args.NewValue.ToString() };

                switch (args.Expression)
                {
                    case "IoDevice":
                        // Adding a device sends its own notification instead of a property-change
                        // notification, so actionData is not used here.
                        var ioDevice = (IoDevice)args.NewValue;
                        this.AddIoDevice(ioDevice);
                        NotificationHelper.SendNotification("IoDevice", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "New IODevice {0} is added to the container", ioDevice.Identifier));
                        break;
                    case "ScanTime":
                        actionData.OldValue = ScanTime.ToString(CultureInfo.InvariantCulture);
                        actionData.Attribute = "ScanTime";
                        ScanTime = (int)args.NewValue;
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, oldValue);
                        break;
                    case "Protocol":
                        actionData.OldValue = Protocol;
                        actionData.Attribute = "Protocol";
                        // Protocol is assigned first so that UpdateIOdevices and
                        // UpdateBoardProtocol see the new value. Facets are marked out of date
                        // because the generated addresses depend on the protocol.
                        Protocol = args.NewValue.ToString();
                        this.MoveDataFacetsToOutOfDate();
                        this.UpdateIOdevices();
                        this.UpdateBoardProtocol();
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, oldValue);
                        break;
                    case "DeviceAddressPlc":
                        actionData.OldValue = OfsExtension;
                        actionData.Attribute = "Direct TCP IP Addressing Mode";
                        // The old value is recorded as the stored code (for example "/U"), while
                        // the new value is the display text that gets converted.
                        OfsExtension = ConvertToOfsExtension(args.NewValue);
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, oldValue);
                        break;
                    case "OptimizeModbusValue":
                        actionData.OldValue = OptimizeModbusValue;
                        actionData.Attribute = "Supports Optimized Modbus Frames";
                        OptimizeModbusValue = args.NewValue.ToString();
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, oldValue);
                        break;
                    case "Identifier":
                        actionData.OldValue = Identifier;
                        actionData.Attribute = "Identifier";
                        Identifier = args.NewValue.ToString();
                        IsModified = true;
                        // Only the exact "OPCUA" protocol, compared without regard to case,
                        // invalidates facets and devices on a rename; "OPCUA Embedded" does not.
                        if (Protocol.Equals("OPCUA", System.StringComparison.OrdinalIgnoreCase))
                        {
                            this.MoveDataFacetsToOutOfDate();
                            foreach (var ioDevice1 in IoDevices)
                            {
                                ioDevice1.IsModified = true;
                            }
                        }
                        break;
                    default:
                        base.Update(args);
                        break;
                }

                // Complete is set only when the switch finishes without an exception. The progress
                // state is refreshed while the transaction is still open.
                transactionRecord.Complete = true;
                UpdateProgressState(null);
            }
        }

        /// <summary>
        /// Checks New and Update the IOdevices Address
        /// </summary>
        public void UpdateIOdevices()
        {
            // Evaluated once. Every device is then rewritten and flagged as modified, whether or
            // not its address changed.
            var isOpcua = IsOPCUASuppported();
            foreach (var ioDevice in IoDevices)
            {
                if (isOpcua)
                {
                    ioDevice.Address = string.Empty;
                }
                else
                {
                    // Example: a device named "D1" gets the address "Alias_D1".
                    ioDevice.Address = string.Format(CultureInfo.InvariantCulture, "Alias_{0}", ioDevice.Identifier);
                }

                ioDevice.IsModified = true;
            }
        }

        public void UpdateBoardProtocol()
        {
            // Check the protocol type of the existing tag containers
            if (Parent.Tags.All(p => p.Protocol == Protocol))
            {
                // If it matches with the protocol for the new tag container then update the board protocol
                var existingTagContainer = Parent.Tags.FirstOrDefault();
                if (existingTagContainer != null)
                {
                    var protocolType = existingTagContainer.Protocol;
                    // Any other protocol leaves the boards alone. "OPCUA Embedded" is written to a
                    // board as "OPCUA", and only the first communication board of each IoServer is
                    // changed.
                    if (protocolType.Equals("OPCUA Embedded", System.StringComparison.OrdinalIgnoreCase) ||
                        protocolType.Equals("OPCUA", System.StringComparison.OrdinalIgnoreCase) ||
                        protocolType.Equals("OFSOPC", System.StringComparison.OrdinalIgnoreCase))
                    {
                        var ioServers = Parent.IoServices;
                        foreach (var ioServer in ioServers)
                        {
                            var serverWithBoards = ioServer as IoServer;
                            if (serverWithBoards != null && serverWithBoards.CommunicationBoards.Count > 0)
                            {
                                var board = serverWithBoards.CommunicationBoards.FirstOrDefault();
                                if (board != null)
                                {
                                    board.ProtocolType = protocolType.Equals("OPCUA Embedded", System.StringComparison.OrdinalIgnoreCase) ? "OPCUA" : protocolType;
                                    board.IsModified = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        public bool IsOPCUASuppported()
        {
            // Case-insensitive, and it covers both OPCUA variants.
            bool isOpcua = Protocol.Equals("OPCUA", System.StringComparison.OrdinalIgnoreCase) || Protocol.Equals("OPCUA Embedded", System.StringComparison.OrdinalIgnoreCase);
            return isOpcua;
        }

        private static string ConvertToOfsExtension(object deviceAddressPlc)
        {
            // Turns the display text of an addressing mode into its code. Any text not listed,
            // including null text from ToString, falls back to "/U", the same as the constructor
            // default.
            var deviceAddressPlcString = deviceAddressPlc.ToString();
            string ofsExtensionValue;
            switch (deviceAddressPlcString)
            {
                case "Unallocated/Allocated Data, PAC Modicon (/U)":
                    ofsExtensionValue = "/U";
                    break;
                case "Allocated Data, Offset 0 (/T)":
                    ofsExtensionValue = "/T";
                    break;
                case "Allocated Data, Offset 0 with Minimum communication (/NT)":
                    ofsExtensionValue = "/NT";
                    break;
                case "Allocated Data, Offset 1 (/Q)":
                    ofsExtensionValue = "/Q";
                    break;
                case "Allocated Data, Offset 1 with 32-bit Swapping (/QW)":
                    ofsExtensionValue = "/QW";
                    break;
                case "Allocated Data, Offset 1 (/NQ)":
                    ofsExtensionValue = "/NQ";
                    break;
                default:
                    ofsExtensionValue = "/U";
                    break;
            }

            return ofsExtensionValue;
        }

        protected override void OnIdentifierChanging(string propName, string value)
        {
            // Only Identifier and Description are passed to the base; any other property name
            // returns without calling it.
            if (propName != "Identifier" && propName != "Description")
            {
                return;
            }

            // The uniqueness check applies only to a rename of a container that already has a
            // cluster. When it fails, a notification is sent and the exception stops the change.
            if (propName == "Identifier" && Parent != null &&
                !IsContainerIdentifierUnique(Parent, value, Key))
            {
                var message = string.Format(CultureInfo.InvariantCulture,
                    "Duplicate Identifier, '{0}' already exists in '{1}'.",
                    value, this.ParentProject.Identifier);
                NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", value, message));
                throw new IdentifierNotValidException(this, message);
            }

            base.OnIdentifierChanging(propName, value);
        }

        public IDeletor<TagContainer> GetDeletor()
        {
            // A cluster is the responsible for deleting the tag container.
            return Parent;
        }

        private bool IsContainerIdentifierUnique(Cluster cluster, string identifier, long key)
        {
            // A name equal to the current one, ignoring case, is accepted without a query. For
            // example, "TC1" can become "tc1".
            if (identifier.Equals(Identifier, System.StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // The query looks for any other tag container (a different key) with this identifier
            // in the cluster's parent project. So names must be unique across the project, not
            // only within the cluster.
            return !SvcExecutionContext.Current.DataProvider.Any<TagContainer>("%ID <> ? AND Identifier = ? AND ParentProject = ?", key, identifier, cluster.Parent);
        }

        public override void Write(IWriter writer)
        {
            // The keys are display labels and must match those used in Read. IoDevices are written
            // with the Cascade option.
            base.Write(writer);
            writer.Write("ScanTime", ScanTime);
            writer.Write("Number", Number);
            writer.Write("Protocol", Protocol);
            writer.Write("Direct TCP IP Addressing Mode", OfsExtension);
            writer.Write("Supports Optimized Modbus Frames", OptimizeModbusValue);
            writer.Write("IoDevices", IoDevices, new OptionCollection { ItemSpecs.Cascade });
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Every value goes through its setter, so a differing value raises OnModified, and
            // loading Protocol clears the cached generator.
            ScanTime = reader.Read<int>("ScanTime");
            Number = reader.Read<int>("Number");
            Protocol = reader.Read<string>("Protocol");
            OfsExtension = reader.Read<string>("Direct TCP IP Addressing Mode");
            OptimizeModbusValue = reader.Read<string>("Supports Optimized Modbus Frames");
            // A non-null list is wrapped here, and the private setter wraps it again with the same
            // owner and name.
            IoDevices = reader.Read<IList<IoDevice>>("IoDevices", new OptionCollection { ItemSpecs.Cascade }) is IList<IoDevice> ioDeviceList ? new References<IoDevice>(ioDeviceList, this, "IoDevices") : null;
            // Restores each device's back-link, which the serialized collection does not set.
            IoDevices.ForEach(x => x.TagContainer = this);
        }

        public override void Evict(VjcBulkUpdate updates)
        {
            // Devices are unlinked before the base eviction runs. The project status is
            // recalculated afterwards, through the cluster's parent.
            this.LockForDeletion(Identifier, true);
            UnLinkIoDevices();
            base.Evict(updates);
            ((ProcessExpert.Project.Project)Parent.Parent).SetProjectStatus();
            NotificationHelper.SendNotification("Delete", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", Identifier), EntityType);
        }

        /// <summary>
        /// UnLink the IoDevices. This method will unlink all the io devices in the tag container that is, set their Tag Container to null.
        /// </summary>
        private void UnLinkIoDevices()
        {
            // Iterates over a copy. Each device loses its back-link and gets an "Alias_" address
            // whatever the protocol, but it is not removed from IoDevices.
            foreach (var ioDevice in IoDevices.ToList())
            {
                ioDevice.TagContainer = null;
                ioDevice.Address = "Alias_" + ioDevice.Identifier;
            }
        }

        public void AttachIoDevices(IList<IoDevice> ioDevices)
        {
            // Devices already held are unlinked first. The given devices are then linked and
            // addressed for the current protocol before AddIoDevice assigns their mode and
            // priority.
            UnLinkIoDevices();
            foreach (IoDevice ioDevice in ioDevices)
            {
                ioDevice.TagContainer = this;
                if (IsOPCUASuppported())
                {
                    ioDevice.Address = string.Empty;
                }
                else
                {
                    ioDevice.Address = string.Format(CultureInfo.InvariantCulture, "Alias_{0}", ioDevice.Identifier);
                }
            }

            // AddIoDevice skips any device already in IoDevices, so a held device passed again
            // keeps its mode and priority.
            ioDevices.ForEach(AddIoDevice);
        }

        /// <summary>
        /// Update all the IODevice Instance attached to the tag container.
        /// </summary>
        private void MoveDataFacetsToOutOfDate()
        {
            // Only facets that are not being deleted and have been generated at least once are
            // marked. Facets still NotGenerated stay as they are.
            foreach (var dataProjectFacet in UnlockedProjectFacets.Cast<DataProjectFacet>().Where(s => !s.IsAssignmentToBeDeleted() && s.GenerationState != GenerationState.NotGenerated))
            {
                dataProjectFacet.AssignmentState = ProcessExpert.Project.AssignmentState.OutOfDate;
            }
        }

        public bool IsAnyFacetNotInGenerationState
        {
            get
            {
                var returnValue = false;
                // True as soon as any facet, locked or not, has a generation state other than
                // NotGenerated.
                if (this.ProjectFacets.Any(f => f.GenerationState != GenerationState.NotGenerated))
                {
                    returnValue = true;
                }

                return returnValue;
            }

            set
            {
            }
        }

        public override bool CheckForAutoAssignment()
        {
            // Collects the enabled Data facets of every valid instance used here, then removes
            // those already assigned in the cluster. For example, an instance with enabled facets
            // D1 and D2, where the cluster holds only D1, leaves D2, so the method returns true.
            if (this.ProjectFacets.Where(f => f.Instance != null && f.Instance.IsValid).Select(f => f.Instance).Distinct().SelectMany(
                            f => f.Facets.Where(instanceFacet => instanceFacet.Template is JaldeMex.ProcessExpert.Vjc.Templatization.Data && instanceFacet.IsEnabled))
                            .ToList()
                            .Except(Parent.InstanceFacets.ToList())
                            .Any())
            {
                return true;
            }

            return false;
        }

        public override void LockParentsForAssignment()
        {
            // The cluster is locked before the project, both with the same "assigning facets"
            // reason.
            this.Parent.LockForModification(Parent.Identifier, string.Format(CultureInfo.InvariantCulture, "assigning facets"), true);
            ParentProject.LockForModification(ParentProject.Identifier, string.Format(CultureInfo.InvariantCulture, "assigning facets"), true);
        }

        public override void ClearAssocaiatedContainer()
        {
            // Goes through the setter, so OnModified is raised only if a project was associated.
            AssociatedControlProject = null;
        }
    }

    // Mode is declared once, in VjcConstants.cs (None, Primary, Standby, StandbyWrite).
}
