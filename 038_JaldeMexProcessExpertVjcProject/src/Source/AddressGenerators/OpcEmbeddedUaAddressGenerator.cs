/*
 * Builds addresses for embedded OPC UA, ignoring the supplied device address and tag container
 * name. No OFS file is generated, the OFS device address is empty, and the reported protocol name
 * is OPCUA, the same as the non-embedded generator's.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Source.AddressGenerators
{
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;

    public class OpcEmbeddedUaAddressGenerator : IAddressGenerator
    {
        public string GenerateIoDeviceAddress(string ioDeviceAddress, string ipAddress, string listeningPort)
        {
            var ioDevicAddress = string.Empty;
            if (string.IsNullOrEmpty(listeningPort))
            {
                listeningPort = "4840";
            }

            // Without an IP address the result stays empty even after the port was defaulted; IP
            // plc1 with no port gives the opc.tcp URL for plc1 on port 4840.
            if (!string.IsNullOrEmpty(ipAddress))
            {
                ioDevicAddress = string.Format("opc.tcp://{0}:{1}", ipAddress, listeningPort);                
            }

            return ioDevicAddress;
        }

        public string GenerateVaraibleAddress(string tagContainerName, string variableAddress)
        {
            return string.Format("ns=2;s=0:{0}", variableAddress);
        }

        public string GetIodeviceAddressForOfsGeneration(IoDevice ioDevice)
        {
            return string.Empty;
        }

        public string GetProtocolName(string protocol)
        {
            return "OPCUA";
        }

        public bool IsOfsFileGenerationRequired()
        {
            return false;
        }
    }
}
