/*
 * Generator for the OFSOPC protocol, identical to the default one except that GetProtocolName
 * ignores its argument and always returns OFSOPC. Because the factory maps OFSOPC back to this
 * class, that reported name selects this same generator again. OFS file generation is always
 * requested.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.AddressGenerators
{
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;

    public class OpcDaAddressGenerator : IAddressGenerator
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
            return "OFSOPC";
        }

        public bool IsOfsFileGenerationRequired()
        {
            return true;
        }
    }
}
