/*
 * Holds an I/O device's entity key with its IP address and TCP listening port, both as strings;
 * the parameterless constructor leaves every property at its default.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers
{
    public class IoDeviceInformationHolder
    {
        public long IoDeviceEntityKey { get; set; } 
        public string IoDeviceIpAddress { get; set; }
        public string IoDeviceTcpListeningPort { get; set; }

        public IoDeviceInformationHolder(long key, string ipAddress,string tcpListeningPort)
        {
            IoDeviceEntityKey = key;
            IoDeviceIpAddress = ipAddress;
            IoDeviceTcpListeningPort = tcpListeningPort;
        }

        public IoDeviceInformationHolder()
        {
        }
    }
}
