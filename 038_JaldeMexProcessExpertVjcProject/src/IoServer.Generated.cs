/*
 * Models an IO server in the project tree that owns IO devices and communication boards, creates
 * and deletes them under locks and transaction records, and writes its own records into a bulk
 * update. Children reach the wider project through Parent.Parent, which supplies unique
 * identifiers, the cluster list and the generated files. Generate first adds the server's own row
 * to the "scanner" update table, then matches each device to an existing units record by SOCOID
 * and lets every device and board generate its own rows. Devices are held in two lists: IoDevices
 * holds all of them, while NormalIoDevices holds those made through Create or copied in by
 * UpdateIoDevices. Write and Read persist only the boards and IoDevices, and Read reattaches each
 * child to this server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Globalization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Acts as deletor for boards and devices and as creator for both, so generic tree code can
    /// route create and delete requests through the CanCreate/Create and CanDelete/Delete pairs
    /// below.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class IoServer : VjcService, IDeletor<CommunicationBoard>, IDeletor<IoDevice>, ICreator
    {
        #region Private Fields
        // Persistent Fields
        [Persistent]
        [DataMember(Name = "IoDevices")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private References<IoDevice> m_ioDevices;

        /// <summary>
        /// Devices made by CreateIodevice go into both lists, but GetCicodeIoDevice and
        /// GetDiskIoDevice add only to m_ioDevices, so those devices are absent here until
        /// UpdateIoDevices copies the full list across.
        /// </summary>
        [Persistent]
        [DataMember(Name = "NormalIoDevices")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private References<IoDevice> m_normalIoDevices;

        /// <summary>
        /// Rebuilt as a new References owned by this server whenever Read runs, and written out by
        /// Write.
        /// </summary>
        [Persistent]
        [DataMember(Name = "CommunicationBoards")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private References<CommunicationBoard> m_communicationBoards;
        #endregion Private Fields

        #region Public Properties

        public override string EntityType
        {
            get { return "IO Server"; }
        }
        [Persistent]
        public IList<IoDevice> IoDevices
        {
            get { return m_ioDevices; }
            // When the value differs from the stored field, the incoming list is wrapped in a new
            // References owned by this server under the property name. OnModified then receives
            // the raw new list and the previous wrapper. Assigning the same object back does
            // nothing.
            private set
            {
                if (m_ioDevices != value)
                {
                    var oldValue = m_ioDevices;
                    m_ioDevices = new References<IoDevice>(value, this, "IoDevices");
                    OnModified("IoDevices", value, oldValue);
                }
            }
        }
        [Persistent]
        public IList<IoDevice> NormalIoDevices
        {
            get { return m_normalIoDevices; }
            private set
            {
                if (m_normalIoDevices != value)
                {
                    var oldValue = m_normalIoDevices;
                    // UpdateIoDevices passes m_ioDevices itself here, which gets through the
                    // inequality check whenever the two fields hold different objects.
                    m_normalIoDevices = new References<IoDevice>(value, this, "NormalIoDevices");
                    OnModified("NormalIoDevices", value, oldValue);
                }
            }
        }

        [Persistent]
        public References<CommunicationBoard> CommunicationBoards
        {
            get { return m_communicationBoards; }
            private set
            {
                if (m_communicationBoards != value)
                {
                    var oldValue = m_communicationBoards;
                    m_communicationBoards = new References<CommunicationBoard>(value, this, "CommunicationBoards");
                    OnModified("CommunicationBoards", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Generate looks up the update table under this name to add the server's own row.
        /// </summary>
        protected internal override string TableName
        {
            get { return "scanner"; }
        }

        /// <summary>
        /// Not persisted and may be null. Generate consults it only for builds with NUA-supporting
        /// devices, matching on IoDeviceEntityKey.
        /// </summary>
        public IList<IoDeviceInformationHolder> IoDeviceInformationHolder
        {get;
            set; 
        }

        public override string NotificationEntityDisplayName
        {
            get { return Identifier; }
        }

        public override string FullPath
        {
            get { return EntityFullPath; }
        }

        public override string NotificationEntity
        {
            get { return "IO Server"; }
        }

        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// Read reimposes the same two port values after loading, so stored port values do not
        /// survive a reload. The lists start empty rather than null because CanGenerate, Generate
        /// and Evict enumerate them without null checks.
        /// </summary>
        public IoServer(string identifier)
        {
            Identifier = identifier;
            Port = 2082;
            LegacyPort = 2078;
            CommunicationBoards = new References<CommunicationBoard>();
            IoDevices = new List<IoDevice>();
            NormalIoDevices = new List<IoDevice>();
        }

        #endregion

        #region Others
        /// <summary>
        /// The base entity is evicted first, then every board and every device in IoDevices. The
        /// delete notification is sent last, so an exception from any child eviction means no
        /// notification is sent.
        /// </summary>
        public override void Evict(VjcBulkUpdate updates)
        {
            base.Evict(updates);

            foreach (var communicationBoard in CommunicationBoards)
            {
                communicationBoard.Evict(updates);
            }

            foreach (var ioDevice in IoDevices)
            {
                ioDevice.Evict(updates);
            }

            NotificationHelper.SendNotification("Delete", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", Identifier), EntityType);
        }

        public void UpdateIoDevices()
        {
            // An empty IoDevices leaves NormalIoDevices unchanged. A non-empty one replaces it
            // with a References built from the current IoDevices, so afterwards NormalIoDevices
            // also covers Cicode and Disk devices.
            if (IoDevices.Any())
            {
                NormalIoDevices = this.IoDevices;
            }
        }

        public override void Update(UpdateArgs args)
        {
            // Complete is set only after base.Update returns. If base.Update throws, the record is
            // disposed with Complete still false.
            using (var record = new TransactionRecord("Update", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "IO Server"), EntityType))
            {
                base.Update(args);
                record.Complete = true;
            }
        }

        public void Delete(CommunicationBoard item)
        {
            // The server is locked before the record opens. The board is removed from
            // CommunicationBoards and then evicted through the grandparent, both inside the
            // record, and Complete is set only after both succeed.
            this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "deleting {0}", item.Identifier), true);
            using (var record = new TransactionRecord("Delete", item.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", "Board"), item.EntityType))
            {
                CommunicationBoards.Remove(item);
                item.BulkEvict(Parent.Parent);
                record.Complete = true;
            }
        }

        /// <summary>
        /// Determines whether the specified communication is deletable.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="cannotDeleteReason">The cannot delete reason.</param>
        /// <returns>
        ///   <c>true</c> if the specified communication is deletable; otherwise, <c>false</c>.
        /// </returns>
        public bool CanDelete(CommunicationBoard item, out string cannotDeleteReason)
        {
            // Always allows deletion with an empty reason, so a caller's check never blocks a
            // board deletion.
            cannotDeleteReason = string.Empty;
            return true;
        }

        public void Delete(IoDevice item)
        {
            this.LockForModification(Identifier, string.Format(System.Globalization.CultureInfo.InvariantCulture, "deleting {0}", item.Identifier), true);
            // Unlike the board variant, this path opens no transaction record, and it also locks
            // the device itself for deletion. The device is removed from both lists before
            // eviction, so NormalIoDevices keeps no reference to a deleted device.
            item.LockForDeletion(item.Identifier, true);
            this.IoDevices.Remove(item);
            if (NormalIoDevices.Contains(item))
            {
                NormalIoDevices.Remove(item);
            }
            item.BulkEvict(Parent.Parent);
        }

        public bool CanDelete(IoDevice item, out string cannotDeleteReason)
        {
            cannotDeleteReason = string.Empty;
            return true;
        }

        public object Create(Type type)
        {
            // Types are compared exactly, so subtypes do not match. For example,
            // Create(typeof(DiskIoDevice)) fails both checks and throws "Unknown type
            // 'DiskIoDevice'". CanCreate accepts the same two types. Cicode and Disk devices are
            // made through GetCicodeIoDevice and GetDiskIoDevice instead.
            if (type == typeof(IoDevice))
            {
                this.LockForModification(Identifier, string.Format(System.Globalization.CultureInfo.InvariantCulture, "creating {0}", "IODevice"), true);
                using (var record = new TransactionRecord("Create", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "IODevice"), "IODevice"))
                {
                    var ioDevice = CreateIodevice(type);

                    // If CreateIodevice throws, Complete stays false and the record closes as
                    // incomplete.
                    record.Complete = true;
                    return ioDevice;
                }
            }
            if (type == typeof(CommunicationBoard))
            {
                this.LockForModification(Identifier, string.Format(System.Globalization.CultureInfo.InvariantCulture, "creating {0}", "Board"), true);
                using (var record = new TransactionRecord("Create", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Board"), "Board"))
                {
                    var board = CreateBoard(type);

                    record.Complete = true;
                    return board;
                }
            }

            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown type '{0}'", type.Name));
        }

        /// <summary>
        /// The identifier comes from the grandparent for the requested type. The server is marked
        /// modified so that CanGenerate and Generate pick up the change. The device is added to
        /// both lists before the creation notification goes out.
        /// </summary>
        internal object CreateIodevice(Type type)
        {
            var identifier = Parent.Parent.GetUniqueIdentifier(type);

            var io = new IoDevice(identifier)
            {
                Parent = this
            };
            IsModified = true;
            IoDevices.Add(io);
            NormalIoDevices.Add(io);
            NotificationHelper.SendNotification("Create", io.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", io.Identifier), io.EntityType);

            return io;
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        internal CicodeIoDevice GetCicodeIoDevice(Type type, string ioDeviceName,CicodeIoDevice primaryCicodeIoDevice=null,int priorityNumber = 1)
        {
            // A server holds at most one Cicode device through this path. Any existing one is
            // returned as is, whatever ioDeviceName, primary device or priority is passed. Only
            // when none exists is a new "Cicode_" plus name device made.
            var cicodeDevice = this.IoDevices.FirstOrDefault(x => x is CicodeIoDevice);
            if (cicodeDevice != null)
            {
                return cicodeDevice as CicodeIoDevice;
            }
            var identifier = string.Format(CultureInfo.InvariantCulture, "Cicode_{0}", ioDeviceName);

            var io = new CicodeIoDevice(identifier)
            {
                Parent = this
            };
            // We need to ensure to have different IO Device numbers since otherwise the alarm server (DAMUX and G&T) will not be able to
            // distinguish devices. The reference to the existing device must come from the caller!
            if (primaryCicodeIoDevice == null)
            {
                // Primary path: the number is chosen to be unused among the Cicode devices of
                // every IO server in every cluster, the priority defaults to "1", and the startup
                // mode keeps its default.
                var cicodeDevices = GetCiCodeIoDevices();

                io.Number = GetCiCodeIoDeviceNumber(cicodeDevices);
                io.Priority = "1";
            }
            else
            {
                // Redundant path: the device shares the primary's number and takes the caller's
                // priority as text, so priorityNumber 2 gives Priority "2".
                io.Number = primaryCicodeIoDevice.Number;
                io.Priority = priorityNumber.ToString();
                // IO Device startup mode defines how the scanner controls the transition from process mode to online mode.
                // For Online startup mode, the scanner itself starts the IO Devices after the ownership of the local node has been acquired.
                // For Standby startup mode, IO Devices has to be started by the application explicitly, e.g. when the scanner is acting as
                // a redundant scanner and receives the node ownership from another scanner.
                // If no IO Device with one of the modes is defined, the scanner can not go online.
                // In our scenario, it does not make sense to auto-start redundant Cicode IO Devices. 
                io.StartupMode = Mode.Standby;
            }
            NotificationHelper.SendNotification("Create", io.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", io.Identifier), io.EntityType);
            // Only the device's flag is set and the device is added only to IoDevices. The
            // server's IsModified and NormalIoDevices are left as they are.
            io.IsModified = true;
            IoDevices.Add(io);

            return io;
        }

        internal DiskIoDevice GetDiskIoDevice(Type type, string ioDeviceName, DiskIoDevice primaryDiskIoDevice = null, int priorityNumber = 1)
        {
            // Same single-instance rule as the Cicode variant: an existing Disk device is returned
            // and none of the arguments are applied to it.
            var diskIoDevice = this.IoDevices.FirstOrDefault(x => x is DiskIoDevice);
            if (diskIoDevice != null)
            {
                return diskIoDevice as DiskIoDevice;
            }
            var identifier =string.Format("Disk_{0}", ioDeviceName);
            var io = new DiskIoDevice(identifier)
            {
                Parent = this
            };
            // We need to ensure to have different IO Device numbers since otherwise the alarm server (DAMUX and G&T) will not be able to
            // distinguish devices. The reference to the existing device must come from the caller!
            var diskDevices = GetDiskIoDevices();

            // Memory is always switched on for devices made here. The project-wide disk device
            // list above is gathered even when a primary is given, although that case uses only
            // the primary's number.
            io.Memory = true;
            // With no primary and existing Disk devices numbered 2000 and 2001, this assigns 2002.
            // With a primary numbered 2000, the new device also gets 2000.
            io.Number = primaryDiskIoDevice == null ? GetDiskIoDeviceNumber(diskDevices) : primaryDiskIoDevice.Number;
            io.IsModified = true;
            io.Priority = primaryDiskIoDevice == null ? "1" : priorityNumber.ToString();

            NotificationHelper.SendNotification("Create", io.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", io.Identifier), io.EntityType);

            // IO Device startup mode defines how the scanner controls the transition from process mode to online mode.
            // For Online startup mode, the scanner itself starts the IO Devices after the ownership of the local node has been acquired.
            // For Standby startup mode, IO Devices has to be started by the application explicitly, e.g. when the scanner is acting as
            // a redundant scanner and receives the node ownership from another scanner.
            // If no IO Device with one of the modes is defined, the scanner can not go online.
            // In our scenario, it does not make sense to auto-start redundant Disk IO Devices. 
            if (primaryDiskIoDevice != null)
            {
                io.StartupMode = Mode.Standby;
            }
            // Like the Cicode variant, the device goes only into IoDevices and not into
            // NormalIoDevices.
            IoDevices.Add(io);
            return io;
        }

        /// <summary>
        /// This method determines the IO Device (DAMUX) number for the primary Cicode IO Device.
        /// Identification numbers for different DAMUX devices must be different for all the primary and redundant devices. 
        /// </summary>
        /// <param name="cicodeDevices">The existing Cicode IO Devices.</param>
        /// <returns>The first number not used by any of the given devices.</returns>
        private long GetCiCodeIoDeviceNumber(IList<CicodeIoDevice> cicodeDevices)
        {
            // Linear probe upward from 1000. With existing numbers 1000, 1001 and 1003, the loop
            // rejects 1000 and 1001, then finds 1002 free and returns it. A null or empty list
            // returns 1000.
            var number = 1000;
            if (cicodeDevices != null)
            {
                while (cicodeDevices.Any(cicodeDevice => cicodeDevice.Number == number))
                {
                    number++;
                }
            }
            return number;
        }

        /// <summary>
        /// This method determines the IO Device (Tfvdm/Cfvdm) number for the primary Disk IO Device.
        /// Identification numbers for different devices must be different for all the primary and redundant devices.
        /// </summary>
        /// <param name="diskIoDevices">The existing Disk IO Devices.</param>
        /// <returns>The first number not used by any of the given devices.</returns>
        private long GetDiskIoDeviceNumber(IList<DiskIoDevice> diskIoDevices)
        {
            // Same probe starting at 2000. An empty list gives 2000, and a single device numbered
            // 2000 gives 2001.
            var number = 2000;
            if (diskIoDevices != null)
            {
                while (diskIoDevices.Any(cicodeDevice => cicodeDevice.Number == number))
                {
                    number++;
                }
            }
            return number;
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        private IList<CicodeIoDevice> GetCiCodeIoDevices()
        {
            // Walks every cluster of the grandparent and only those services that are IoServer
            // instances, this server included. The resulting list holds the Cicode devices of all
            // IO servers in the project and is rebuilt on each call.
            var devices = new List<CicodeIoDevice>();
            foreach (var cluster in Parent.Parent.Clusters)
            {
                var ioServices = cluster.IoServices;
                foreach (var ioService in ioServices)
                {
                    if (ioService is IoServer ioServer)
                    {
                        foreach (var ioDevice in ioServer.IoDevices)
                        {
                            if (ioDevice is CicodeIoDevice)
                            {
                                devices.Add(ioDevice as CicodeIoDevice);
                            }
                        }
                    }
                }
            }
            return devices;
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        private IList<DiskIoDevice> GetDiskIoDevices()
        {
            // Same project-wide walk as GetCiCodeIoDevices, collecting Disk devices.
            var devices = new List<DiskIoDevice>();
            foreach (var cluster in Parent.Parent.Clusters)
            {
                var ioServices = cluster.IoServices;
                foreach (var ioService in ioServices)
                {
                    if (ioService is IoServer ioServer)
                    {
                        foreach (var ioDevice in ioServer.IoDevices)
                        {
                            if (ioDevice is DiskIoDevice)
                            {
                                devices.Add(ioDevice as DiskIoDevice);
                            }
                        }
                    }
                }
            }
            return devices;
        }

        internal object CreateBoard(Type type)
        {
            // Follows the same steps as CreateIodevice. The notification, however, is sent with
            // the board's ParentFullPath rather than its EntityFullPath.
            var identifier = Parent.Parent.GetUniqueIdentifier(type);

            var communicationBoard = new CommunicationBoard(identifier)
            {
                Parent = this
            };

            IsModified = true;
            CommunicationBoards.Add(communicationBoard);
            NotificationHelper.SendNotification("Create", communicationBoard.ParentFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", communicationBoard.Identifier), communicationBoard.EntityType);
            return communicationBoard;
        }

        public bool CanCreate(Type type, out string cannotCreateReason)
        {
            // Only these exact two types are allowed. Any other type, including device subtypes,
            // gets a reason naming the type and this server.
            if ((type != typeof(CommunicationBoard)) && (type != typeof(IoDevice)))
            {
                cannotCreateReason = string.Format(CultureInfo.InvariantCulture, "Cant create type '{0}' under {1}", type.Name, Identifier);
                return false;
            }

            cannotCreateReason = string.Empty;
            return true;
        }

        public override bool CanGenerate(out string cannotReason)
        {
            cannotReason = string.Empty;
            // True when the cluster, this server, any board or any device in IoDevices is
            // modified. The reason is always empty, so a false result carries no explanation.
            return this.Parent.IsModified || IsModified || CommunicationBoards.Any(service => service.IsModified) || IoDevices.Any(device => device.IsModified);
        }

        public override void Generate(VjcBulkUpdate updates, string netAddress)
        {
            // The server's own row is written only when the server or its cluster is modified. The
            // device and board steps below run on every call regardless.
            this.LockForModification(Identifier);
            if (IsModified || Parent.IsModified)
            {
                var updateTable = updates.GetUpdateTable(TableName);

                var clusterIdentifier = Parent.Identifier;
                var ioServerDic = new Dictionary<string, string>
                {
                    { "CLUSTER", clusterIdentifier },
                    { "NAME", Identifier },
                    { "COMMENT", Description },
                    { "NETADDR", netAddress },
                    { "PEERPORT", LegacyPort.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    { "PORT", Port.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    { "SOCOID", Key.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    { "ALLOW_RPC", "TRUE" }
                };

                // A row with the same SOCOID already in the table is not added again, so repeated
                // Generate calls against one bulk update produce a single server row.
                bool alreadyAdded = updateTable.UpdateRecords.Any(x => x.ContainsKey("SOCOID") && x["SOCOID"] == Key.ToString());
                if (!alreadyAdded)
                {
                    updateTable.UpdateRecords.Add(ioServerDic);
                }
            }

            // Existing units records are read once per call from the directory of the generated
            // units.DBF, with the project opened in Export state.
            var file = Parent.Parent.Generated.GetFile("units.DBF");
            var vjcProject = new Tools.VjcProject(file.DirectoryName, ProjectState.Export);
            ICollection<IDictionary<string, string>> units = vjcProject.ListRecords("units", false);
            foreach (var ioDevice in IoDevices)
            {
                if (ioDevice.CanGenerate())
                {
                    // A device is matched to its units row by comparing SOCOID with the device's
                    // Key. When nothing matches, IoDeviceRecord keeps whatever value it had
                    // before.
                    var ioDeviceRecord = units.Where(x => x.ContainsKey("SOCOID") && x["SOCOID"] == ioDevice.Key.ToString()).FirstOrDefault();
                    if (ioDeviceRecord != null)
                    {
                        ioDevice.IoDeviceRecord = ioDeviceRecord;
                    }

                    // By default every device is generated with the server's own address and
                    // listening port.
                    var netaddress = IpAddress;
                    var port = TcpListeningPort;

                    // For builds with a NUA-capable device, the matching information holder
                    // supplies the address and port. If no holder matches, both values become
                    // empty strings rather than falling back to the server's values.
                    if (IsFromBuild && ioDevice.IsSupportingNuaProtocol())
                    {
                        var ioDeviceInformationHolder = GetIoDeviceInfromationHolder(ioDevice.Key);
                        if (ioDeviceInformationHolder != null)
                        {
                            netaddress = ioDeviceInformationHolder.IoDeviceIpAddress;
                            port = ioDeviceInformationHolder.IoDeviceTcpListeningPort;
                        }
                        else
                        {
                            netaddress = string.Empty;
                            port = string.Empty;
                        }
                    }

                    ioDevice.Generate(updates, netaddress, port);
                }
            }
            // Boards are generated on every call. Any modified-check is left to each board.
            foreach (var communicationBoard in CommunicationBoards)
            {
                communicationBoard.Generate(updates);
            }
            // Only this server's flag is cleared. The cluster's flag and the children's flags are
            // not touched here.
            IsModified = false;
        }

        private IoDeviceInformationHolder GetIoDeviceInfromationHolder(long iodeviceKey)
        {
            // Returns null when no holder list is set. Otherwise it returns the first holder whose
            // IoDeviceEntityKey equals the device key, or null if none matches.
            var ioDeviceInformationHolder = IoDeviceInformationHolder != null ? IoDeviceInformationHolder.Where(x => x.IoDeviceEntityKey == iodeviceKey).FirstOrDefault() : null;
            return ioDeviceInformationHolder;
        }

        public bool IsAllDevicesNuaProtocolSupport()
        {
            // The flag starts true, so a server with no devices reports false. Disk and Cicode
            // devices are filtered out. A remaining device counts as unsupported only when it has
            // a TagContainer whose protocol is not "OPCUA Embedded" (compared case-insensitively);
            // a null TagContainer counts as supported. For example, a server holding only one Disk
            // device leaves an empty filtered set and returns true.
            bool foundNonSupportingDevice = true;
            if (IoDevices.Any())
            {
                var filteredDevices = IoDevices.Where(x => !(x is DiskIoDevice) && !(x is CicodeIoDevice)); // filter devices other than disk io device and cicode io device
                foundNonSupportingDevice = filteredDevices.Any(x => x.TagContainer != null && !x.TagContainer.Protocol.Equals("OPCUA Embedded", StringComparison.OrdinalIgnoreCase));
            }
            return !foundNonSupportingDevice;
        }

        #endregion Others

        #region Externalization
        public override void Write(IWriter writer)
        {
            // Boards are written before devices. NormalIoDevices and IoDeviceInformationHolder are
            // not written, so neither is restored by Read.
            base.Write(writer);
            writer.Write("CommunicationBoards", CommunicationBoards);
            writer.Write("IoDevices", IoDevices);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Stored port values are overwritten with the same defaults the constructor uses.
            Port = 2082;
            LegacyPort = 2078;
            // Communication boards
            CommunicationBoards = new References<CommunicationBoard>(reader.Read<IList<CommunicationBoard>>("CommunicationBoards"), this, "CommunicationBoards");

            // A missing device list becomes an empty list, whereas the boards are wrapped from
            // whatever the reader returned.
            IoDevices = reader.Read<IList<IoDevice>>("IoDevices") ?? new List<IoDevice>();
            
            // Each loaded child is pointed back at this server, which lets the children's
            // Parent-based lookups work. NormalIoDevices is left as it was.
            CommunicationBoards.ForEach(x => x.Parent = this);
            IoDevices.ForEach(x => x.Parent = this);
        }

        #endregion Externalization
    }
}
