// The description of one device for the OPC server configuration (BuildManager fills it). The
// calling code reaches this namespace as "OPCCommon" from JaldeMex.ProcessExpert.Vjc.Executable.
namespace JaldeMex.ProcessExpert.Vjc.Executable.OPCCommon
{
    public class DeviceInfo
    {
        public string DeviceName { get; set; }

        public string IpAddress { get; set; }

        public string IpAddressB { get; set; }

        public string OfsExtension { get; set; }

        public string ProtocolType { get; set; }

        public string TcpListeningPort { get; set; }
    }
}
