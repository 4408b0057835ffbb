/*
 * Builds addresses for OPC UA served through the OPCUAServerExpert endpoint. Device URLs come from
 * IP and port with the given device address ignored, variables are qualified by their tag
 * container, and OFS files are generated.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Source.AddressGenerators
{
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;

    public class OpcUaAddressGenerator : IAddressGenerator
    {
        public string GenerateIoDeviceAddress(string ioDeviceAddress, string ipAddress, string listeningPort)
        {
            if (string.IsNullOrEmpty(listeningPort))
            {
                listeningPort = "49152";
            }

            // The IP is used as given, with no emptiness check; plc1 with an empty port yields
            // plc1 on port 49152 with the OPCUAServerExpert path.
            return string.Format("opc.tcp://{0}:{1}/OPCUAServerExpert", ipAddress, listeningPort);
        }

        public bool IsOfsFileGenerationRequired()
        {
            return true;
        }

        public string GetIodeviceAddressForOfsGeneration(IoDevice ioDevice)
        {
            var address = ioDevice.Address;
            // A linked tag container's identifier replaces the device's own address.
            if (ioDevice.TagContainer != null)
            {
                address = ioDevice.TagContainer.Identifier;
            }

            return address;
        }

        public string GetProtocolName(string protocol)
        {
            return "OPCUA";
        }

        public string GenerateVaraibleAddress(string tagContainerName, string variableAddress)
        {
            // Container TC1 and variable Level give ns=2;s=0:TC1!Level.
            return string.Format("ns=2;s=0:{0}!{1}", tagContainerName, variableAddress);
        }
    }
}
