using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    ///   The report server in a Vjc project
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [Persistible]    
    public class ReportServer : VjcService
    {
        /// <summary>   The mode. </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Mode mode;

        /// <summary>   Gets or sets the mode. </summary>
        /// <value> The mode. </value>
        [DataMember]
        [Persistent]
        public Mode Mode
        {
            get
            {
                return mode;
            }

            set
            {
                // Only a real change is stored and reported, so assigning the current value again
                // raises no modification event.
                if (mode != value)
                {
                    // The previous value is captured before the field is overwritten, because the
                    // modification event carries both the new and the old value.
                    var oldValue = mode;
                    mode = value;
                    OnModified("Mode", value, oldValue, true);
                }
            }
        }

        #region Properties
        /// <summary>   Gets the name of the database table. </summary>
        /// <value> The name of the database table. </value>
        protected internal override string TableName
        {
            get
            {
                return "repsrv";
            }
        }

        /// <summary>   Gets the type of the entity. </summary>
        /// <value> The type of the entity. </value>
        public override string EntityType
        {
            get
            {
                return "Report Server";
            }
        }

        /// <summary>   Gets the notification entity display name. </summary>
        /// <value> The notification entity display name. </value>
        public override string NotificationEntityDisplayName
        {
            get
            {
                return Identifier;
            }
        }
        #endregion

        #region Constructor
        /// <summary>   Initializes a new instance of the <see cref="ReportServer"/> class. </summary>
        /// <param name="identifier">   The identifier. </param>
        public ReportServer(string identifier)
        {
            Identifier = identifier;
            // New servers start with Port 2084 and LegacyPort 2075; values read back from a saved
            // project replace these.
            Port       = 2084;
            LegacyPort = 2075;
        }
        #endregion

        /// <summary>   Gets full path. </summary>
        /// <value> Full pathname of the file. </value>
        public override string FullPath
        {
            get
            {
                return EntityFullPath;
            }
        }

        /// <summary>   Updates the given arguments. </summary>
        /// <param name="args"> The arguments. </param>
        public override void Update(UpdateArgs args)
        {
            // The lock is taken before the transaction is opened, so no transaction record is
            // started for an edit that cannot be locked.
            this.LockForModification(Identifier, String.Format(CultureInfo.InvariantCulture, "editing the properties"), true);
            using (TransactionRecord record = new TransactionRecord("Update", this.EntityFullPath, String.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Report Server"), this.EntityType, false))
            {
                // The new value is trimmed, so surrounding spaces in the edited text never reach
                // Enum.Parse or the notification.
                string newValue         = args.NewValue.ToString().Trim();
                string deploymentName   = this.Identifier;
                var    actionData       = new ActionData { Entity = this.EntityFullPath, EntityType = this.EntityType, NewValue = newValue };

                switch (args.Expression)
                {
                    case "Mode":
                        // The old value is read here, before Mode is assigned below, so the
                        // notification shows the mode that is being replaced.
                        actionData.OldValue = Mode.ToString();
                        actionData.Attribute = "Mode";
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, deploymentName);
                        // Enum.Parse is case sensitive here and throws on any text that is not a
                        // Mode name; the notification above has already been sent by then.
                        Mode = (Mode)Enum.Parse(Mode.GetType(), newValue);
                        IsModified = true;
                        break;

                    default:
                        base.Update(args);
                        break;
                }
                // Only an update that got this far without an exception marks the record complete
                // before it is disposed.
                record.Complete = true;
            }
        }

        #region Methods - Database
        /// <summary>   Generates. </summary>
        /// <param name="updates">  The updates. </param>
        /// <param name="netAddress">   The network address. </param>
        public override void Generate(VjcBulkUpdate updates, string netAddress)
        {
            this.LockForModification(Identifier);
            UpdateTable table = updates.GetUpdateTable(TableName);

            IDictionary<string, string> fields = GenerateFields(netAddress);
            // MODE is exported as the enum member name, not its number; a Mode value with no
            // defined name gives null here.
            fields.Add("MODE", Enum.GetName(Mode.GetType(), Mode));

            table.UpdateRecords.Add(fields);

            // The modified flag is cleared only after the row has been queued, so a failure while
            // generating leaves the server marked as modified.
            IsModified = false;
        }
        #endregion

        #region IExternalizable Members

        /// <summary>   Writes the given writer. </summary>
        /// <param name="writer">   The writer. </param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Mode", Mode);
        }

        /// <summary>   Reads the given reader. </summary>
        /// <param name="reader">   The reader. </param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Assigning through the property rather than the field means that a read which changes
            // the mode raises a modification event.
            Mode = reader.Read<Mode>("Mode");
        }
        #endregion
    }
}
