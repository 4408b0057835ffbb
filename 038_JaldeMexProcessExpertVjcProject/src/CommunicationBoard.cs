using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Represenation of a Communication Board
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class CommunicationBoard : VjcRecord, IDeletable<CommunicationBoard>, IDeletor<CommunicationPort>, ICreator
    {
        /// <summary>
        /// IOServer that hold the Communication Board
        /// </summary>
        [Persistent, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Reference<IoServer> parentServer;

        /// <summary>
        /// Communication Protocol e.g. "Telemecanique Uni-Telway"
        /// </summary>
        [Persistent, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string protocolType;

        /// <summary>
        /// The address of the communnication board
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never), Persistent]
        private int address;

        /// <summary>
        /// list of communication ports in the communication board, Default is one Master Port
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never), DataMember(Name = "CommunicationPorts"), Persistent]
        private References<CommunicationPort> communicationPorts;

        /// <summary>
        /// Gets/Sets the Wrapper IO Server. Ex. Setup, IoServers_Enet_WIOServer etc.
        /// </summary>
        [Persistent]
        public IoServer Parent
        {
            get { return parentServer; }
            set
            {
                // The notification fires only when the value really changes. Parent is the one
                // property here that passes false as the last argument; the other setters pass
                // true.
                if (parentServer != value)
                {
                    IoServer oldValue = parentServer;
                    parentServer = value;
                    OnModified("Parent", value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Gets and Sets the Protocol Type
        /// </summary>
        [Persistent, DataMember]
        public string ProtocolType
        {
            get { return protocolType; }
            set
            {
                if (protocolType != value)
                {
                    string oldValue = protocolType;
                    protocolType = value;
                    OnModified("ProtocolType", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets and Sets the Address
        /// </summary>
        [Persistent, DataMember]
        public int Address
        {
            get { return address; }
            set
            {
                if (address != value)
                {
                    int oldValue = address;
                    address = value;
                    OnModified("Address", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the Communication Ports under the communication board
        /// </summary>		
        [Persistent]
        public IList<CommunicationPort> CommunicationPorts
        {
            get { return communicationPorts; }
            private set
            {
                if (communicationPorts != value)
                {
                    IList<CommunicationPort> oldValue = communicationPorts;
                    // The incoming list is wrapped in a References collection tied to this board
                    // under "CommunicationPorts", so later Add and Remove calls go through that
                    // wrapper. The notification still reports the list that was passed in, not the
                    // wrapper.
                    communicationPorts = new References<CommunicationPort>(value, this, "CommunicationPorts", false);
                    OnModified("CommunicationPorts", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the fullpath without communication board.
        /// </summary>
        /// <returns>the parent full path.</returns>
        public override string ParentFullPath
        {
            // The path is built as the server's parent path, then the server identifier, then a
            // fixed "Communications" folder. This needs Parent to be set; a detached board throws
            // here.
            get { return ((ProjectItem)Parent).ParentFullPath + "\\" + ((ProjectItem)Parent).Identifier + "\\Communications"; }
        }

        /// <summary>
        /// Gets the complete path of communication board.
        /// </summary>
        /// <returns>the entity full path.</returns>
        public override string EntityFullPath
        {
            get { return ParentFullPath + "\\" + Identifier; }
        }

        /// <summary>
        /// Gets the type of communication board.
        /// </summary>
        /// <returns>type of communication board</returns>
        public override string EntityType
        {
            get { return "Board"; }
        }

        /// <summary>
        /// Gets the path of communication board
        /// </summary>
        /// <returns>the full path of communication board</returns>
        public override string FullPath
        {
            get { return EntityFullPath; }
        }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <value>The entity.</value>
        public override string NotificationEntity
        {
            get { return "Board"; }
        }

        /// <summary>
        /// Gets the entity display name.
        /// </summary>
        /// <value>The entity display name.</value>
        public override string NotificationEntityDisplayName
        {
            get { return Identifier; }
        }

        /// <summary>
        /// Initializes the communication board.
        /// </summary>
        /// <param name="identifier">The identifier of the board.</param>
        public CommunicationBoard(string identifier)
        {
            Identifier = identifier;
            // The board starts with an empty port list rather than null, so code that adds ports
            // or loops over them works before any port exists.
            CommunicationPorts = new List<CommunicationPort>();
            // A new board always starts with the protocol "OFSOPC"; Read replaces it when a saved
            // state is loaded.
            ProtocolType = "OFSOPC";
        }

        /// <summary>
        /// Gets table name.
        /// </summary>
        protected internal override string TableName
        {
            get { return "boards"; }
        }

        /// <summary>
        /// Evicts the board and its ports using the given updates.
        /// </summary>
        /// <param name="updates">The object holding the bulk update information.</param>
        public override void Evict(VjcBulkUpdate updates)
        {
            // Lock the instance before starting the deletion
            this.LockForDeletion(Identifier, true);

            // The base record is evicted first, then each port into the same bulk update, so the
            // board and all of its ports leave in one batch.
            base.Evict(updates);

            // evict port
            foreach (CommunicationPort port in CommunicationPorts)
            {
                port.Evict(updates);
            }

            // The delete notification goes out only after the board and every port have been
            // evicted; an exception in any port eviction means no notification is sent.
            NotificationHelper.SendNotification("Delete", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", Identifier), EntityType, false);
        }

        /// <summary>
        /// Gets the parent server as the deletor of this board
        /// </summary>
        /// <returns>the deletor of this board</returns>
        public IDeletor<CommunicationBoard> GetDeletor()
        {
            // Deleting a board is done by its owning server.
            return Parent;
        }

        /// <summary>
        /// Delete an communication port.
        /// </summary>
        /// <param name="item">communication port</param>
        public void Delete(CommunicationPort item)
        {
            // Lock the parent and the target objects BEFORE starting the transaction work.
            Parent.LockForModification(((ProjectItem)Parent).Identifier, string.Format(CultureInfo.InvariantCulture, "deleting {0}", item.Identifier), true);
            this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "deleting {0}", item.Identifier), true);
            item.LockForDeletion(item.Identifier, true);

            // Port links are broken before removal: an IoDevice of the server that the port lists
            // gets its CommunicationPort cleared, so no device keeps pointing at a port that is
            // gone. Every such device is cleared.
            foreach (IoDevice device in Parent.IoDevices.Where(dev => item.IoDevices.Contains(dev)).ToList())
                device.CommunicationPort = null;
            // The port is taken out of the board's list before it is evicted, so the later
            // eviction runs on a port that this board no longer lists.
            CommunicationPorts.Remove(item);

            // evict port
            item.BulkEvict(Parent.Parent.Parent);
        }

        /// <summary>
        /// Gets a value indicating whether communication port can be deleted.
        /// </summary>
        /// <param name="item">communication port to delete</param>
        /// <param name="cannotDeleteReason">reason to why communication port cannot be deleted</param>
        /// <returns>whether communication port can be deleted</returns>
        public bool CanDelete(CommunicationPort item, out string cannotDeleteReason)
        {
            cannotDeleteReason = string.Empty;
            // A port can always be deleted; no check is made here.
            return true;
        }

        /// <summary>
        /// Creates the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>returns created type</returns>
        /// <exception cref="InvalidOperationException"><paramref name="type"/> is not of allowed type.</exception>
        public object Create(Type type)
        {
            if (type == typeof(CommunicationPort))
            {
                // Lock the parent and the target objects BEFORE starting the transaction work.
                Parent.LockForModification(((ProjectItem)Parent).Identifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "Port"), true);
                this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "Port"), true);

                using (var transaction = new TransactionRecord("Create", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Port"), EntityType, false))
                {
                    // Complete is set only after CreatePort returns; if creation throws, the using
                    // block disposes the record with Complete still false.
                    var newCP = CreatePort(type);
                    transaction.Complete = true;
                    return newCP;
                }
            }
            else
            {
                // Create supports only CommunicationPort; any other type fails here, which matches
                // CanCreate.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown type '{0}'", type.Name));
            }
        }

        /// <summary>
        /// Creates the port.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>the created communication port</returns>
        internal object CreatePort(Type type)
        {
            // The identifier is made unique through the object three Parent levels up, not through
            // this board, so port names are unique across that wider scope rather than only within
            // one board.
            var oicId = Parent.Parent.Parent.GetUniqueIdentifier(type);
            var communicationPort = new CommunicationPort(oicId)
                                        {
                                            Parent = this
                                        };

            ((ProjectItem)Parent).IsModified = true;
            CommunicationPorts.Add(communicationPort);
            // The notification path is the new port's ParentFullPath, which the board sets as
            // Parent just above; the port must be parented before this line or its path cannot be
            // built.
            NotificationHelper.SendNotification("Create", communicationPort.ParentFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", communicationPort.Identifier), communicationPort.EntityType, false);
            return communicationPort;

        }

        /// <summary>
        /// Gets a value indicating whether this instance can create the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="cannotCreateReason">The cannot create reason.</param>
        /// <returns><c>true</c> if this instance can create the specified type; otherwise, <c>false</c>.</returns>
        public bool CanCreate(Type type, out string cannotCreateReason)
        {
            if (type != typeof(CommunicationPort))
            {
                cannotCreateReason = string.Format(CultureInfo.InvariantCulture, "Cant create type '{0}' under {1}", type.Name, Identifier);
                return false;
            }
            cannotCreateReason = string.Empty;
            return true;
        }

        /// <summary>
        /// update the communication board Type and Address
        /// </summary>
        /// <param name="args">The update arguments.</param>
        public override void Update(UpdateArgs args)
        {
            // Lock the parent and the target objects BEFORE starting the transaction work.
            Parent.LockForModification(((ProjectItem)Parent).Identifier, string.Format(CultureInfo.InvariantCulture, "editing the properties", true), true);
            this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "editing the properties"), true);
            using (
                var transaction = new TransactionRecord("Update", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Board"), EntityType, false))
            {
                // Every value is trimmed text. For "Address" it must then parse as a whole number
                // in invariant culture, e.g. " 12 " becomes 12; text such as "abc" makes
                // Convert.ToInt32 throw inside the transaction, which then never gets Complete
                // set.
                string value = args.NewValue.ToString().Trim();
                // The identifier is captured before the switch so that notifications name the
                // board as it was when the edit began, even if the default branch renames it
                // through base.Update.
                string currentIdentifier = Identifier;
                ActionData record = new ActionData { Entity = EntityFullPath, EntityType = EntityType, NewValue = value };

                ((ProjectItem)Parent).IsModified = true;

                switch (args.Expression)
                {
                    case "Type":
                        record.Attribute = "Type";
                        record.OldValue = ProtocolType;
                        ProtocolType = value;
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(record, currentIdentifier);
                        break;
                    case "Address":
                        record.Attribute = "Address";
                        record.OldValue = Address.ToString(CultureInfo.InvariantCulture);
                        Address = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(record, currentIdentifier);
                        break;
                    default:
                        // Expressions other than "Type" and "Address" are handed to the base
                        // record, which sends its own notifications; no attribute notification is
                        // sent here for them.
                        base.Update(args);
                        break;
                }

                transaction.Complete = true;
            }
        }

        /// <summary>
        /// Validates a change of identifier
        /// </summary>
        /// <param name="propName">the property name</param>
        /// <param name="value">the new value</param>
        /// <exception cref="IdentifierNotValidException" accessor="get">the exception</exception>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            base.OnIdentifierChanging(propName, value);
            // Uniqueness is checked only when the board has a Parent, so a board that is not yet
            // attached can take any name. Any exception here stops the rename before it is
            // applied.
            if (propName == "Identifier" && Parent != null && !IsIdentifierUnique(Parent, value, Key))
            {
                string message = string.Format(CultureInfo.InvariantCulture, "Duplicate Identifier, '{0}' already exists in '{1}'.", value, ((ProjectItem)Parent).Identifier);
                // A failure notification is sent before the exception is thrown, so listeners
                // learn that the rename was refused.
                NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", value, message));
                throw new IdentifierNotValidException(this, message);
            }
        }

        /// <summary>
        /// Generates values into updates to be bulk inserted into the configurations file.
        /// </summary>
        /// <param name="updates"> The object holding information needed for bulk insert.</param>
        public void Generate(VjcBulkUpdate updates)
        {
            UpdateTable table = updates.GetUpdateTable(TableName);

            // One row per board goes to the "boards" table. SERVER links the row to its server,
            // and SOCOID carries the record key.
            var record = new Dictionary<string, string>
                {
                    {"SERVER", ((ProjectItem)Parent).Identifier},
                    {"NAME", Identifier},
                    {"TYPE", ProtocolType},
                    {"ADDR", Address.ToString(CultureInfo.InvariantCulture)},
                    {"COMMENT", Description},
                    {"SOCOID", Key.ToString(CultureInfo.InvariantCulture)}
                };
            table.UpdateRecords.Add(record);

            // The ports are generated after the board's own row, so the port rows follow their
            // board in the update.
            foreach (CommunicationPort port in CommunicationPorts)
            {
                port.Generate(updates);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the communication board is unique - no other boards with same identifier.
        /// </summary>
        /// <param name="server">Selected IoServer.</param>
        /// <param name="identifier">The id to check.</param>
        /// <param name="key">the key to check.</param>
        /// <returns><c>true</c> if it is unique; otherwise, <c>false</c>.</returns>
        private static bool IsIdentifierUnique(IoServer server, string identifier, long key)
        {
            // Names are compared without regard to case, so "Board1" and "BOARD1" clash. The
            // board's own key is skipped so that keeping the same name, or changing only its
            // casing, is not counted as a duplicate.
            return !server.CommunicationBoards.Any(board => board.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase)
                                                            && !(board.Key.Equals(key)));
        }

        /// <summary>
        /// Write.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("ProtocolType", ProtocolType);
            writer.Write("Address", Address);
            writer.Write("CommunicationPorts", CommunicationPorts);
        }

        /// <summary>
        /// Read.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            ProtocolType = reader.Read<string>("ProtocolType");
            Address = reader.Read<int>("Address");
            // Saved state with no port list loads as an empty list, so the board keeps the same
            // non-null rule that the constructor sets.
            CommunicationPorts = reader.Read<IList<CommunicationPort>>("CommunicationPorts") ?? new List<CommunicationPort>();
            // Ports do not store a link back to their board, so each one is given this board as
            // its Parent again after loading; without this their paths and notifications would
            // break.
            CommunicationPorts.ForEach(x => x.Parent = this);
        }
    }
}
