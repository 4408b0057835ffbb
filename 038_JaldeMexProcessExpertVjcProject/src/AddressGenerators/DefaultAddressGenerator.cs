/*
 * Pass-through generator: addresses and the protocol name come back exactly as received, and the
 * IP address, port and tag container name are ignored. It always requests OFS file generation, and
 * the factory returns it for any unrecognised protocol, null included.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.AddressGenerators
{
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;

    public class DefaultAddressGenerator : IAddressGenerator
    {
        public string GenerateIoDeviceAddress(string ioDeviceAddress, string ipAddress, string listeningPort)
        {
            return ioDeviceAddress;
        }

        public string GenerateVaraibleAddress(string tagContainerName, string variableAddress)
        {
            return variableAddress;
        }

        public string GetIodeviceAddressForOfsGeneration(IoDevice ioDevice)
        {
            return ioDevice.Address;
        }

        public string GetProtocolName(string protocol)
        {
            return protocol;
        }

        public bool IsOfsFileGenerationRequired()
        {
            return true;
        }
    }
}
