/*
 * A trend server is a service record that adds a persisted Mode to what its base class stores.
 * Edits to Mode are handled here, under a modification lock and inside a transaction record, while
 * other expressions go to the base Update. Generate queues one row for the trnsrv table holding
 * the base fields plus MODE, then clears IsModified. Write and Read persist Mode after the base
 * data, in the same order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [Persistible]
    public class TrendServer : VjcService
    {
         #region Fields

        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Mode _mode;

        #endregion
    
        #region Properties

        [DataMember]
        [Persistent]
        public Mode Mode
        {
            get
            {
                return _mode;
            }

            set
            {
                // OnModified fires only on a real change, receiving the new value before the old
                // one.
                if (_mode != value)
                {
                    Mode oldValue = _mode;
                    _mode = value;
                    OnModified("Mode", value, oldValue);
                }
            }
        }


        #endregion
    
        #region Constructors

        public TrendServer(string identifier)
        {
            Identifier = identifier;
            // Default ports set at construction; Read or later edits can overwrite them.
            Port = 2085;
            LegacyPort = 2077;
        }
        #endregion

        #region IVjcEntity Implementation

        public override void Update(UpdateArgs args)
        {
            this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "editing the properties"));

            // Complete is set only after the switch, so an exception from parsing or from the base
            // update leaves the transaction incomplete.
            using (var record = new TransactionRecord("Update", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Trend Server"), EntityType))
            {
                var newValue = (args.NewValue).ToString().Trim();
                var propName = Identifier;

                var data = new ActionData
                {
                    NewValue = newValue,
                    Action = "Update",
                    Entity = EntityFullPath,
                    EntityType = EntityType
                };

                switch (args.Expression)
                {
                    case "Mode":
                        data.Attribute = "Mode";
                        data.OldValue = Mode.ToString();
                        // The notification is sent before parsing, so an unknown mode name still
                        // produces it before Enum.Parse throws.
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(data, propName);
                        // Enum.Parse is case-sensitive here and accepts either a member name or a
                        // numeric string.
                        Mode = (Mode)(Enum.Parse(Mode.GetType(), newValue));
                        IsModified = true;
                        break;
                    default:
                        base.Update(args);
                        break;
                }

                record.Complete = true;
            }
        }

        public override void Generate(VjcBulkUpdate updates, string netAddress)
        {
            this.LockForModification(Identifier);
            var updateRec = updates.GetUpdateTable(TableName);
            IDictionary<string, string> dict = GenerateFields(netAddress);
            // Mode is written by name; dict.Add throws if GenerateFields already produced a MODE
            // key.
            dict.Add("MODE", Enum.GetName(Mode.GetType(), Mode));
            updateRec.UpdateRecords.Add(dict);
            // Cleared once the row is queued, so only later edits mark the server as modified
            // again.
            IsModified = false;
        }

        #endregion

        #region IVjcTable Implementation

        protected internal override string TableName { get { return "trnsrv"; } }
        public override string EntityType { get { return "Trend Server"; } }
        public override string NotificationEntityDisplayName { get { return Identifier; } }
        public override string FullPath { get { return EntityFullPath; } }

        #endregion
        
        #region IReadWrite Implementation

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Mode", Mode);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Read goes through the Mode setter, so loading a value different from the current one
            // raises OnModified.
            Mode = reader.Read<Mode>("Mode");
        }
        #endregion
    }
}
