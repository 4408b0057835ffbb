/*
 * Models a communication port that sits under a board, which sits under a server, and keeps the
 * list of I/O devices linked to it. Property setters first run a Before check, then report the
 * change through OnModified: the port number may be numeric only and at most 4 characters, and the
 * special options at most 32 characters. Update sends a named expression to one of these setters
 * inside a transaction and then sends a change notification. Generate writes one row for the
 * "ports" table into a bulk update. Evict locks the port, unlinks its devices and then removes it,
 * while AttachIoDevices sets each device's CommunicationPort as well as the port's own list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project {
    [DataContract( Namespace = "JaldeMex.ProcessExpert.Vjc.Project" )]
    [Persistible]
    public class CommunicationPort : VjcRecord, IDeletable<CommunicationPort> {
        /// <summary>
        /// Upper bound checked in OnPortNumberChanging; "1234" passes, while "12345" is rejected.
        /// </summary>
        private const int PortNumberMaxCharacters = 4;
        /// <summary>
        /// Upper bound checked in OnSpecialOptionsChanging; the characters themselves are not
        /// restricted.
        /// </summary>
        private const int SpecialOptionsMaxCharacters = 32;
        
        /// <summary>
        /// Link to the owning board. Parent reads and writes through it, and GetDeletor returns it.
        /// </summary>
        [Persistent, DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private Reference<CommunicationBoard> parentReference;

        [Persistent, DebuggerBrowsable ( DebuggerBrowsableState.Never )]
        private string portNumber;
        [Persistent, DebuggerBrowsable ( DebuggerBrowsableState.Never )]
        private string specialOptions;

        /// <summary>
        /// Serialized under the name "IoDevices". The constructor and Read each replace it with a
        /// fresh empty list.
        /// </summary>
        [Persistent, DebuggerBrowsable( DebuggerBrowsableState.Never ), DataMember( Name = "IoDevices" )]
        private References<IoDevice> ioDevices;

        [Persistent]
        public CommunicationBoard Parent {
            get { return parentReference; }
            // An unchanged value returns early so no modification event is raised. Otherwise the
            // old value is kept in avg so OnModified gets both the new and the old value.
            set {
                if ( parentReference == value ) return;
                var avg = parentReference;
                parentReference = value;
                OnModified( "Parent", value, avg );
            }
        }

        /// <summary>
        /// Exposes portNumber to data contract serialization as "PortNumber". The setter is empty,
        /// so a deserialized value is discarded rather than written to the field.
        /// </summary>
        [DataMember( Name = "PortNumber" )]
        private string PortNumberk__BackingProperty {
            get { return portNumber; }
            set { }
        }

        [Trigger( TriggerOrder.Before, "OnPortNumberChanging" ), Persistent]
        public string PortNumber {
            get { return portNumber; }
            // The order matters. OnPortNumberChanging runs before the field changes, so a rejected
            // value throws, portNumber keeps its old value and OnModified is never raised.
            set {
                if ( portNumber == value ) return;
                OnPortNumberChanging( "PortNumber", value );
                var avg = portNumber;
                portNumber = value;
                OnModified( "PortNumber", value, avg, true );
            }
        }

        /// <summary>
        /// Exposes specialOptions to data contract serialization as "SpecialOptions". As with
        /// PortNumber, the empty setter discards incoming values.
        /// </summary>
        [DataMember( Name = "SpecialOptions" )]
        private string SpecialOptionsk__BackingProperty {
            get { return specialOptions; }
            set { }
        }

        [Trigger( TriggerOrder.Before, "OnSpecialOptionsChanging" ), Persistent]
        public string SpecialOptions {
            get { return specialOptions; }
            // This uses the same order as PortNumber: the check runs first, so an over-long value
            // throws before specialOptions changes.
            set {
                if ( specialOptions == value ) return;
                OnSpecialOptionsChanging( "SpecialOptions", value );
                var avg = specialOptions;
                specialOptions = value;
                OnModified( "SpecialOptions", value, avg, true );
            }
        }

        [Persistent, ExposeAsReadOnly]
        public References<IoDevice> IoDevices {
            // Callers get the live list. Changes go through AddIoDevice,
            // RemoveIoDevice or AttachIoDevices.
            get { return ioDevices; }
            // The incoming list is wrapped in a new References bound to this port under
            // "IoDevices" instead of being stored as it is. Passing the instance already held
            // returns with no event. OnModified receives the caller's list as the new value and
            // the previous wrapper as the old one.
            private set {
                if ( ReferenceEquals( ioDevices, value ) ) return;
                var temp = ioDevices;
                ioDevices = new References<IoDevice>( value, this, "IoDevices", false );
                OnModified( "IoDevices", value, temp );
            }
        }

        /// <summary>
        /// Generate uses this name to pick this record's update table from the bulk update.
        /// </summary>
        protected override internal string TableName {
            get {
                return "ports";
            }
        }

        public CommunicationPort( string identifier ) {
            Identifier = identifier;
            // A new port always starts with an empty, non-null device list, so the methods below
            // can use ioDevices without null checks.
            IoDevices = new References<IoDevice>();
        }

        #region IDeletable<CommunicationPort> Members

        /// <summary>
        /// Deleting a port is handed to its parent board, which serves as the deletor.
        /// </summary>
        public IDeletor<CommunicationPort> GetDeletor() {
            return Parent;
        }

        #endregion

        #region Notification/Property properties

        /// <summary>
        /// Built from the board's own parent path plus the board identifier. For example, board
        /// "B1" with ParentFullPath "S1" gives "S1\B1", and EntityFullPath then gives "S1\B1\P1"
        /// for port "P1".
        /// </summary>
        public override string ParentFullPath {
            get { return Parent.ParentFullPath + "\\" + Parent.Identifier; }
        }

        public override string EntityFullPath {
            get { return ParentFullPath + "\\" + Identifier; }
        }

        public override string EntityType {
            get { return "Port"; }
        }

        public override string FullPath {
            get { return EntityFullPath; }
        }

        public override string NotificationEntity {
            get { return "Port"; }
        }

        public override string NotificationEntityDisplayName {
            get { return Identifier; }
        }
        #endregion

        /// <summary>
        /// Locks the port for editing, then applies the change inside a TransactionRecord.
        /// trans.Complete is set only after the switch finishes, so a validation exception thrown
        /// by a setter leaves the transaction incomplete when it is disposed.
        /// </summary>
        public override void Update( UpdateArgs args ) {
            this.LockForModification( Identifier, string.Format( CultureInfo.InvariantCulture, "editing the properties" ), true );
            using ( var trans = new TransactionRecord( "Update", EntityFullPath, string.Format( CultureInfo.InvariantCulture,
                                                                                                   "{0} {1}", "Update",
                                                                                                   "Port" ), EntityType, false ) ) {
                                                                                                       // The new value is trimmed first, so " 12 " is
                                                                                                       // stored as "12". The identifier is captured before
                                                                                                       // the switch so notifications name the port as it
                                                                                                       // was.
                                                                                                       var newValue = args.NewValue.ToString().Trim();
                                                                                                       string identifier = Identifier;
                                                                                                       var actionData = new ActionData {
                                                                                                           Entity = EntityFullPath,
                                                                                                           EntityType = EntityType,
                                                                                                           NewValue = newValue
                                                                                                       };

                                                                                                       // The board is flagged as modified before the change
                                                                                                       // is applied; Generate clears this flag again.
                                                                                                       Parent.IsModified = true;
                                                                                                       switch ( args.Expression ) {
                                                                                                           case "IoDevice":
                                                                                                               // Only an IoDevice value is added, and any other
                                                                                                               // value for this expression is ignored. The device
                                                                                                               // goes straight into the list without its
                                                                                                               // CommunicationPort being set.
                                                                                                               if ( args.NewValue is IoDevice ) {
                                                                                                                   var IoDevice = args.NewValue as IoDevice;
                                                                                                                   NotificationHelper.SendNotification( "IoDevice", EntityFullPath,
                                                                                                                                                       string.Format
                                                                                                                                                           ( CultureInfo.
                                                                                                                                                                 InvariantCulture,
                                                                                                                                                             "New IODevice {0} is added to the container",
                                                                                                                                                             IoDevice.Identifier ) );
                                                                                                                   ioDevices.Add( IoDevice );
                                                                                                               }
                                                                                                               break;
                                                                                                           case "PortNumber":
                                                                                                               actionData.Attribute = "Port Number";
                                                                                                               // The old value is read before the setter runs so
                                                                                                               // the notification can carry both values. If the
                                                                                                               // setter throws, no notification is sent.
                                                                                                               actionData.OldValue = PortNumber;
                                                                                                               PortNumber = newValue;
                                                                                                               NotificationHelper.SendPropertyChangeNotificationWithAttribute( actionData, identifier );
                                                                                                               break;
                                                                                                           case "SpecialOptions":
                                                                                                               actionData.Attribute = "Special Opt";
                                                                                                               actionData.OldValue = SpecialOptions;
                                                                                                               SpecialOptions = newValue;
                                                                                                               NotificationHelper.SendPropertyChangeNotificationWithAttribute( actionData, identifier );
                                                                                                               break;
                                                                                                           // Any other expression is passed to the base
                                                                                                           // record's update.
                                                                                                           default:
                                                                                                               base.Update( args );
                                                                                                               break;
                                                                                                       }
                                                                                                       trans.Complete = true;
                                                                                                   }
        }

        /// <summary>
        /// Checks that a new identifier is unique among every port on every board of the owning
        /// server, which is Parent.Parent. A clash sends an update notification and throws
        /// IdentifierNotValidException, which stops the rename. A port with no parent skips the
        /// check.
        /// </summary>
        protected override void OnIdentifierChanging( string propName, string value ) {
            base.OnIdentifierChanging( propName, value );
            switch ( propName ) {
                case "Identifier":
                    // Passing Key leaves this port out of the search, so renaming it to its
                    // current name, or to a case variant of that name, is not treated as a
                    // duplicate.
                    if ( Parent != null && !IsIdentifierUnique( Parent.Parent, value, Key ) ) {
                        var result = string.Format( CultureInfo.InvariantCulture, "Duplicate Identifier, '{0}' already exists in '{1}'.",
                                                   value,
                                                   Parent.Parent.Identifier );
                        NotificationHelper.SendNotification( "Update", value, string.Format( CultureInfo.InvariantCulture,
                                                                                                "{0} ({1}) is  not updated - {2}",
                                                                                                "Identifier", value,
                                                                                                result ) );
                        throw new IdentifierNotValidException( this, result );
                    }
                    base.OnIdentifierChanging( propName, value );
                    break;
                default:
                    break;
            }
        }

        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "OK here. Since This is used by the weaver." )]
        protected void OnPortNumberChanging( string propName, string value ) {
            // ActionData is built before the check so that a failure notification can carry the
            // current port number as the old value.
            var actionData = new ActionData {
                Entity = FullPath,
                EntityType = EntityType,
                OldValue = PortNumber,
                Attribute = propName,
                Action = "Update"
            };
            // Both the length and the numeric content are checked. "80" and "-1" pass, "12345"
            // fails on length, and "8a" fails parsing. An empty string passes both checks.
            if ( value.Length > PortNumberMaxCharacters || !ValidPortNumber( value ) ) {
                NotificationHelper.SendPropertyFailedNotificationWithAttribute( actionData, Identifier, "Port Number can have only numerics with maximum of 4 characters." );
                throw new DataValidationException( "Port Number can have only numerics with maximum of 4 characters." );
            }
        }

        /// <summary>
        /// Accepts anything int.TryParse can parse, plus null or empty, so the port number can be
        /// cleared.
        /// </summary>
        private bool ValidPortNumber( string portNum ) {
            int portNo = 0;
            return int.TryParse( portNum, out portNo ) || string.IsNullOrEmpty( portNum );
        }

        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "OK here. Since This is used by the weaver." )]
        protected void OnSpecialOptionsChanging( string propName, string value ) {
            var actionData = new ActionData {
                Entity = FullPath,
                EntityType = EntityType,
                OldValue = SpecialOptions,
                Attribute = propName,
                Action = "Update"
            };
            // Only the length is checked: any text of up to 32 characters is accepted, including
            // an empty string.
            if ( value.Length > SpecialOptionsMaxCharacters ) {
                NotificationHelper.SendPropertyFailedNotificationWithAttribute( actionData, Identifier, "Special Opt can have maximum of 32 characters." );
                throw new DataValidationException( "Special Opt can have maximum of 32 characters." );
            }
        }

        /// <summary>
        /// Adds one row, keyed by column name, to the "ports" update table. The server and board
        /// names come from the parent chain, and the key is formatted with the invariant culture.
        /// Afterwards the board's modified flag is cleared.
        /// </summary>
        public void Generate( VjcBulkUpdate updates ) {
            var set = updates.GetUpdateTable( TableName );
            Dictionary<string, string> rowList = new Dictionary<string, string> {
                                                                                { "NAME", Identifier },
                                                                                { "SERVER", Parent.Parent.Identifier },
                                                                                { "BOARD", Parent.Identifier },
                                                                                { "COMMENT", Description },
                                                                                { "PORT", PortNumber },
                                                                                { "OPTIONS", SpecialOptions },
                                                                                { "SOCOID", Key.ToString( CultureInfo.InvariantCulture ) }
                                                                            };
            set.UpdateRecords.Add( rowList );
            Parent.IsModified = false;
        }

        /// <summary>
        /// Uses a case-insensitive ordinal comparison across the ports of all boards. It returns
        /// true when no port other than the one with the given key has that identifier, so "Port1"
        /// clashes with an existing "PORT1".
        /// </summary>
        private static bool IsIdentifierUnique( IoServer server, string identifier, long key ) {
            return server.CommunicationBoards.All( board => !board.CommunicationPorts.Any( port =>
                                                       port.Identifier.Equals( identifier, StringComparison.OrdinalIgnoreCase )
                                                       && !port.Key.Equals( key ) ) );
        }

        /// <summary>
        /// After the base read, the device list is reset to empty, so a loaded port has no devices
        /// until they are attached again.
        /// </summary>
        public override void Read( IReader reader ) {
            base.Read( reader );
            IoDevices = new References<IoDevice>();
        }

        #region Evict

        /// <summary>
        /// The steps run in order. The lock comes first, then the devices are unlinked so none
        /// still points at this port, then the base eviction runs, and last the delete notification
        /// is sent.
        /// </summary>
        public override void Evict( VjcBulkUpdate updates ) {
            this.LockForDeletion( Identifier, true );
            DetachIoDevices();
            base.Evict( updates );
            NotificationHelper.SendNotification( "Delete", EntityFullPath, string.Format( CultureInfo.InvariantCulture, "{0} is deleted", Identifier ), EntityType, false );
        }

        private void DetachIoDevices() {
            // The list is copied first because clearing a device's port may change ioDevices during the
            // loop. Clear then empties whatever is left.
            foreach ( var Device in ioDevices.ToList() ) {
                // Clearing the device-side link keeps each device consistent once this port is
                // gone.
                Device.CommunicationPort = null;
            }
            ioDevices.Clear();
        }

        #endregion

        #region Functions for Create wizards

        /// <summary>
        /// Replaces the whole device list. Every current device is first unlinked from this port,
        /// then each new device is pointed at this port and appended. Passing an empty list simply
        /// empties the port.
        /// </summary>
        public void AttachIoDevices( IList<IoDevice> ioDevices ) {
            // Each pass reads the first remaining entry, clears its CommunicationPort and takes it
            // out of this list if clearing the link did not already do so.
            while ( this.ioDevices.Count > 0 ) {
                var first = this.ioDevices[0];
                first.CommunicationPort = null;
                this.ioDevices.Remove( first );
            }
            // The parameter shares its name with the field: ioDevices here is the argument, and
            // this.ioDevices is the port's own list.
            foreach ( var IoDevice in ioDevices ) {
                IoDevice.CommunicationPort = this;
            }
            this.ioDevices.AddRange( ioDevices );
        }

        /// <summary>
        /// This only changes the port's list; unlike AttachIoDevices, the device's
        /// CommunicationPort is left as it is.
        /// </summary>
        public void AddIoDevice( IoDevice device ) {
            ioDevices.Add( device );
        }
        /// <summary>
        /// This removes the device from this port's list only; the device's CommunicationPort is
        /// left unchanged.
        /// </summary>
        public void RemoveIoDevice( IoDevice device ) {
            ioDevices.Remove( device );
        }
        #endregion
    }
}
