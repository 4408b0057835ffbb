/*
 * Subclass of CreateDeviceIoRoot that only gives the inherited behaviour its own contract name.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CreateModbusTcpDevice", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateModbusTcpDevice : CreateDeviceIoRoot
    {
    }
}
