/*
 * Specialises the device-IO root creation for Modbus TCP by supplying its device type and hardware
 * family strings and building the root entity through ModbusRootEntity with the chosen template
 * identifier and version.
 */
namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [System.Runtime.Serialization.DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateModbusTcpDevice : CreateDeviceIoRoot
    {
        protected override string DeviceType
        {
            get { return "Modbus TCP Device-IO"; }
        }

        protected override string HardwareFamily
        {
            get { return "Modbus TCP Device"; }
        }

        protected override DeviceIoRootEntity CreatorHandler(string templateIdentifier, string templateVersion)
        {
            return ModbusRootEntity.Create(templateIdentifier, templateVersion);
        }
    }
}
