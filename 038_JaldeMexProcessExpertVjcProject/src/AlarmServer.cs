namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

    /// <summary>
    /// Defines the Alarm Server class.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [Persistible]
    public class AlarmServer : VjcService
    {
        /// <summary>
        /// An instance of the Mode.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Mode mode;

        /// <summary>
        /// Stores the database Port.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int databasePort;

        /// <summary>
        /// An instance of the ExtendedMemory.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool extendedMemory;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmServer"/> class.
        /// </summary>
        /// <param name="identifier">Specifies the identifier for this alarmserver.</param>
        public AlarmServer(string identifier)
        {
            this.Identifier = identifier;
            // Defaults for a new server: publisher port 2080, legacy port 2076 and database port
            // 5482. These are written as PUBPORT, PORT and DBPORT respectively.
            this.Port = 2080;
            this.LegacyPort = 2076;
            this.DatabasePort = 5482;
            this.ExtendedMemory = false;
        }

        /// <summary>
        /// Gets DB Alarm Server table name.
        /// </summary>
        protected internal override string TableName
        {
            get { return "almsrv"; }
        }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        [DataMember]
        [Persistent]
        public Mode Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                // The setters raise OnModified only when the value really changes, so assigning
                // the same value records nothing.
                if (this.mode != value)
                {
                    var old = this.mode;
                    this.mode = value;
                    this.OnModified("Mode", value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets the database port.
        /// </summary>
        /// <value>The port.</value>
        [Persistent]
        [DataMember]
        public int DatabasePort
        {
            get
            {
                return this.databasePort;
            }

            set
            {
                if (this.databasePort != value)
                {
                    var old = this.databasePort;
                    this.databasePort = value;
                    this.OnModified("DatabasePort", value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable extended memory.
        /// </summary>
        [DataMember]
        [Persistent]
        public bool ExtendedMemory
        {
            get
            {
                return this.extendedMemory;
            }

            set
            {
                if (this.extendedMemory != value)
                {
                    var old = this.extendedMemory;
                    this.extendedMemory = value;
                    this.OnModified("ExtendedMemory", value, old);
                }
            }
        }

        /// <summary>
        /// Gets the type of the entity as provided by the Entity Metadata.
        /// </summary>
        public override string EntityType
        {
            get
            {
                return "Alarm Server";
            }
        }

        /// <summary>
        /// Gets the Entity display name for notification.
        /// </summary>
        /// <value>The notification entity display name.</value>
        public override string NotificationEntityDisplayName
        {
            get
            {
                return this.Identifier;
            }
        }

        /// <summary>
        /// Gets the full notification path.
        /// </summary>
        public override string FullPath
        {
            get
            {
                return this.EntityFullPath;
            }
        }

        /// <summary>
        /// Updates the specified args.
        /// </summary>
        /// <param name="args">The update argument.</param>
        public override void Update(UpdateArgs args)
        {
            this.LockForModification(this.Identifier, string.Format(CultureInfo.InvariantCulture, "editing the properties"));

            using (var transaction = new TransactionRecord("Update", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Alarm Server"), EntityType, false))
            {
                // A null NewValue throws here, before any case runs.
                var newVal = (args.NewValue).ToString().Trim();
                var activeProject = this.Identifier;
                var actionData = new ActionData { Action = "Update", Entity = this.EntityFullPath, NewValue = newVal, EntityType = EntityType };
                switch (args.Expression)
                {
                    case "Mode":
                        // The old value is captured and the notification is sent before parsing. A
                        // value that cannot be parsed throws after the notification has already
                        // gone out, and the property stays unchanged.
                        actionData.OldValue = this.Mode.ToString();
                        actionData.Attribute = "Mode";
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, activeProject);
                        this.Mode = (Mode)Enum.Parse(this.Mode.GetType(), newVal);
                        this.IsModified = true;
                        transaction.Complete = true;
                        break;

                    case "DatabasePort":
                        actionData.OldValue = this.DatabasePort.ToString(CultureInfo.InvariantCulture);
                        actionData.Attribute = "DatabasePort";
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, activeProject);

                        // Parsing uses the invariant culture, so the port is read the same way
                        // under any locale.
                        this.DatabasePort = int.Parse(newVal, CultureInfo.InvariantCulture);
                        this.IsModified = true;
                        transaction.Complete = true;
                        break;

                    case "ExtendedMemory":
                        actionData.OldValue = this.ExtendedMemory.ToString(CultureInfo.InvariantCulture);
                        actionData.Attribute = "Extended Memory";
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, activeProject);
                        this.ExtendedMemory = bool.Parse(newVal);
                        this.IsModified = true;
                        transaction.Complete = true;
                        break;

                    default:
                        base.Update(args);
                        break;
                }

                // The transaction is marked complete even for the default case, after base.Update.
                transaction.Complete = true;
            }
        }

        /// <summary>
        /// Generates the specified update table.
        /// </summary>
        /// <param name="updates">The Bulk update Package</param>
        /// <param name="netAddress">The net address.</param>
        public override void Generate(VjcBulkUpdate updates, string netAddress)
        {
            // This method adds a row and never deletes one. Replacing an existing row depends on
            // the caller's table handling.
            this.LockForModification(this.Identifier);
            var almsrv = updates.GetUpdateTable(this.TableName);
            var cluster = this.Parent.Identifier;

            var updateRecord = new Dictionary<string, string>
                                {
                                    { "CLUSTER", cluster },
                                    { "NAME", this.Identifier },
                                    { "COMMENT", this.Description },
                                    { "NETADDR", netAddress },
                                    { "PORT", this.LegacyPort.ToString(CultureInfo.InvariantCulture) },
                                    { "PUBPORT", this.Port.ToString(CultureInfo.InvariantCulture) },
                                    { "DBPORT", this.DatabasePort.ToString(CultureInfo.InvariantCulture) },
                                    { "SOCOID", this.Key.ToString(CultureInfo.InvariantCulture) },
                                    { "MODE", Enum.GetName(typeof(Mode), this.Mode) },
                                    { "EXTMEM", this.ExtendedMemory.ToString() },
                                    { "ALLOW_RPC", "TRUE" } /* RPC is enabled by default and cannot be turned off */
                                };

            // Clearing IsModified keeps an unchanged server out of the next generation, unless an
            // earlier service in the project forces it to be rewritten.
            almsrv.UpdateRecords.Add(updateRecord);
            this.IsModified = false;
        }

        /// <summary>
        /// Writes the specified writer for externalization.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // Externalized data carries what the base class and these three fields hold.
            writer.Write("Mode", this.Mode);
            writer.Write("DatabasePort", this.DatabasePort);
            writer.Write("ExtendedMemory", this.ExtendedMemory);
        }

        /// <summary>
        /// Reads the specified reader for externalization.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Assigning through the properties raises OnModified for any value that differs from
            // the current one.
            this.Mode = reader.Read<Mode>("Mode");
            this.DatabasePort = reader.Read<int>("DatabasePort");
            this.ExtendedMemory = reader.Read<bool>("ExtendedMemory");
        }
    }
}
