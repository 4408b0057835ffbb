/*
 * Binds the generic device I/O creation to the "Ethernet IP Device" hardware family and labels
 * created items "Ethernet IP Device-IO".
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateEthernetIpDevice : CreateDeviceIoRoot
    {
        protected override string DeviceType
        {
            get { return "Ethernet IP Device-IO"; }
        }

        protected override string HardwareFamily
        {
            get { return "Ethernet IP Device"; }
        }

        /// <summary>
        /// Hands the chosen template identifier and version straight to the Ethernet IP root entity
        /// factory.
        /// </summary>
        protected override DeviceIoRootEntity CreatorHandler(string templateIdentifier, string templateVersion)
        {
            return EthernetIpDeviceRootEntity.Create(templateIdentifier, templateVersion);
        }
    }
}
