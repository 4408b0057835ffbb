/*
 * Carries an alarm server's mode, database port and extended-memory flag on top of the base
 * service record. It writes and reads them as named fields after the base fields, and on import
 * makes sure the target cluster has a matching alarm server. Import reuses an existing alarm
 * server with the same identifier and mode and leaves it unchanged. Only when none is found does
 * it create one, copy the recorded values onto it and call UpdatePesId.
 */
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class AlarmServerRecord : VjcServiceRecord
    {
        public Mode Mode
        {
            get;
            set;
        }

        public int DatabasePort
        {
            get;
            set;
        }

        public bool ExtendedMemory
        {
            get;
            set;
        }

        public AlarmServerRecord(AlarmServer alarmServer)
            : base(alarmServer)
        {
            Mode = alarmServer.Mode;
            DatabasePort = alarmServer.DatabasePort;
            ExtendedMemory = alarmServer.ExtendedMemory;
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);            
            writer.Write("Mode", this.Mode);
            writer.Write("DatabasePort", DatabasePort);
            writer.Write("ExtendedMemory", ExtendedMemory);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);            
            this.Mode = reader.Read<Mode>("Mode");
            DatabasePort = reader.Read<int>("DatabasePort");
            ExtendedMemory = reader.Read<bool>("ExtendedMemory");
        }

        public override void Import(Cluster cluster, VjcProjectImportReference importProjectReference)
        {
            // Parent must be set first because the lookup below searches Parent.Services.
            Parent = cluster;

            // A server with the same identifier but another mode does not match, so a second alarm
            // server is created for that mode.
            AlarmServer alarm = Parent.Services.OfType<AlarmServer>().FirstOrDefault(s => s.Identifier == Identifier && s.Mode == Mode);
            if (alarm == null)
            {
                alarm = (AlarmServer)Parent.CreateAlarmServer(typeof(AlarmServer), false);
                alarm.Identifier = Identifier;
                alarm.Description = Description;
                alarm.DatabasePort = this.DatabasePort;
                alarm.Mode = this.Mode;
                alarm.ExtendedMemory = ExtendedMemory;

                UpdatePesId(alarm, importProjectReference);
            }
        }
    }
}
