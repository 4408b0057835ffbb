/*
 * Records a communication port with its number, special options and attached I/O devices, and
 * persists them. On import it creates the port on the target board only when no port with the same
 * Identifier exists, registers its id, and attaches the I/O devices it lists.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class CommunicationPortRecord : ProjectItemRecord
    {
        public CommunicationBoard Parent { get; set; }

        public IList<IoDeviceRecord> IoDevices { get; private set; }

        public string PortNumber { get; set; }

        public string SpecialOptions { get; set; }

        public CommunicationPortRecord(CommunicationPort communicationPort)
            : base(communicationPort)
        {
            // PortNumber and SpecialOptions are copied from the port here; Read also sets them.
            PortNumber = communicationPort.PortNumber;
            SpecialOptions = communicationPort.SpecialOptions;
            IoDevices = (from s in communicationPort.IoDevices select new IoDeviceRecord(s)).ToList();
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // The same ProjectPersistedItem option is passed when reading IoDevices, so both sides
            // treat the device list alike.
            writer.Write("IoDevices", IoDevices, new OptionCollection { ItemSpecs.ProjectPersistedItem });
            writer.Write("PortNumber", PortNumber);
            writer.Write("SpecialOptions", SpecialOptions);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            IoDevices = reader.Read<IList<IoDeviceRecord>>("IoDevices", new OptionCollection { ItemSpecs.ProjectPersistedItem });
            // Missing strings become empty, but IoDevices stays null when its entry is absent.
            PortNumber = reader.Read<string>("PortNumber") ?? string.Empty;
            SpecialOptions = reader.Read<string>("SpecialOptions") ?? string.Empty;
        }

        internal void Import(CommunicationBoard board, VjcProjectImportReference importProjectReference)
        {
            var portToUpdate = board.CommunicationPorts.FirstOrDefault(s => s.Identifier == this.Identifier); 
            // An existing port is left untouched, including its attached devices.
            if (portToUpdate == null)
            {
                portToUpdate = (CommunicationPort)board.CreatePort(typeof(CommunicationPort));
                portToUpdate.Identifier = this.Identifier;
                portToUpdate.Description = this.Description;
                portToUpdate.PortNumber = this.PortNumber;
                portToUpdate.SpecialOptions = this.SpecialOptions; 
                // Id options name the port, its board and the board's owning server, so
                // board.Parent must be set.
                var optionsForPesIdTemp = new Dictionary<string, string>() { { "NAME", this.Identifier }, { "SERVER", board.Parent.Identifier },
                   {"BOARD", board.Identifier }};
                importProjectReference.UpdatePesId(portToUpdate.TableName, portToUpdate.Key, optionsForPesIdTemp);     
                // Each device record is resolved by Identifier among the owning server's devices,
                // and unmatched ones are dropped; for example, records D1, D2 and D3 with only D1
                // and D3 present attach D1 and D3.
                var ioDevices = (from ioDeviceRecord in this.IoDevices select board.Parent.IoDevices.FirstOrDefault(s=>s.Identifier == ioDeviceRecord.Identifier) into iodevice where iodevice != null select iodevice).ToList();            
                portToUpdate.AttachIoDevices(ioDevices);
            }        
        }
    }
}
