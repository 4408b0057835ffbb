// The OPC server configuration generator that BuildManager calls as OfsGenerator.OfsGenerator
// (a namespace JaldeMex.ProcessExpert.Vjc.Executable.OfsGenerator holding a class of that name).
// Each station node gets one plain text file listing its devices, one line per device:
// "name=protocol:address<extension>", with the backup address and the listening port when given.
// Devices without a name or address, and names used twice on a node, are reported as errors, and
// then no file is written for that node.
namespace JaldeMex.ProcessExpert.Vjc.Executable.OfsGenerator
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using JaldeMex.ProcessExpert.Vjc.Executable.OPCCommon;

    public class OfsGenerator
    {
        public bool OptimizeModbusSelection { get; set; }

        public List<string> Generate(string nodeIdentifier, List<DeviceInfo> devices, string folder, out List<FileInfo> files)
        {
            files = new List<FileInfo>();
            var errors = new List<string>();
            var text = new StringBuilder();
            text.AppendLine("[Node " + nodeIdentifier + "]");
            text.AppendLine("OptimizeModbus=" + (OptimizeModbusSelection ? "1" : "0"));
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var device in devices ?? new List<DeviceInfo>())
            {
                if (string.IsNullOrWhiteSpace(device.DeviceName) || string.IsNullOrWhiteSpace(device.IpAddress))
                {
                    errors.Add(string.Format(CultureInfo.InvariantCulture, "Node {0}: device '{1}' has no name or no address.", nodeIdentifier, device.DeviceName));
                    continue;
                }

                if (!names.Add(device.DeviceName))
                {
                    errors.Add(string.Format(CultureInfo.InvariantCulture, "Node {0}: device name '{1}' is used twice.", nodeIdentifier, device.DeviceName));
                    continue;
                }

                text.Append(device.DeviceName).Append('=').Append(device.ProtocolType).Append(':').Append(device.IpAddress).Append(device.OfsExtension);
                if (!string.IsNullOrWhiteSpace(device.IpAddressB))
                {
                    text.Append(" backup=").Append(device.IpAddressB).Append(device.OfsExtension);
                }

                if (!string.IsNullOrWhiteSpace(device.TcpListeningPort))
                {
                    text.Append(" port=").Append(device.TcpListeningPort);
                }

                text.AppendLine();
            }

            if (!errors.Any())
            {
                Directory.CreateDirectory(folder);
                var file = new FileInfo(Path.Combine(folder, nodeIdentifier + ".ofs.txt"));
                File.WriteAllText(file.FullName, text.ToString(), Encoding.UTF8);
                files.Add(file);
            }

            return errors;
        }
    }
}
