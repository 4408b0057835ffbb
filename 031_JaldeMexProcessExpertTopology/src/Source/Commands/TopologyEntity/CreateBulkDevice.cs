/*
 * Console command that creates Modbus TCP and Ethernet IP devices in bulk from a CSV file. It
 * first checks the file's extension, existence and header, then parses the data rows into
 * DeviceInformation records, reporting bad rows in orange and dropping them. Inside one
 * transaction record, each row is matched to the latest template of its type. Rows with an invalid
 * name, or whose template is in neither hardware family, are skipped. The rest are created under
 * the topology folder with their parameters set and, when the named network exists, a physical
 * connection to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology.Source.Commands.TopologyEntity
{
    [Export(typeof(Command))]
    public class CreateBulkDevice : Command
    {
        public override bool Execute(string[] args)
        {
            // Exactly one argument, the CSV path, is expected. Any other count creates nothing.
            if (args.Length == 1)
            {
                string fullpath = args[0];
                if (ValidatePathAndTemplate(fullpath))
                {
                    // Both family lists are fetched once, before the loop, and reused for every
                    // row.
                    IEnumerable<Template> modbusDeviceTemplates = Domain.GetTemplatesFromAttribute("Hardware Family", "Modbus TCP Device");
                    IEnumerable<Template> ethernetIpDeviceTemplates = Domain.GetTemplatesFromAttribute("Hardware Family", "Ethernet IP Device");

                    List<DeviceInformation> deviceInfoHolder = this.GetDeviceInformationFromCsvFile(fullpath);
                    DomainRoot domainRoot = DomainRoot.Instance;
                    using (TransactionRecord record = new TransactionRecord("Create", "Bulk Device", string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Devices"), "Device", false))
                    {
                        foreach (DeviceInformation deviceInfo in deviceInfoHolder)
                        {
                            // The network is looked up by Identifier and may be null. In that case
                            // the device is still created but left unconnected.
                            LogicalEthernetNetwork ethernetNetwork = SvcExecutionContext.Current.DataProvider.First<LogicalEthernetNetwork>("Identifier = ?", deviceInfo.EthernetNetwork);
                            Template supportedTemplate = Domain.GetLatestTemplate(deviceInfo.Type);
                            // A row whose type has no template is skipped without any message.
                            if (supportedTemplate != null)
                            {
                                string validationResult;
                                // An invalid name is reported with the validator's message, and
                                // the row is skipped before anything is created.
                                if (!DeviceIoRootEntity.ValidateIdentifier(deviceInfo.Name, out validationResult))
                                {
                                    base.WriteColorLine("Orange", validationResult);
                                    continue;
                                }

                                // Both Identifier and Version must match an entry, so the latest
                                // template must itself be listed in the family. A match on
                                // identifier alone is not enough. Templates in neither family are
                                // skipped silently.
                                bool isModbusTemplate = modbusDeviceTemplates.Any((temp) => { return temp.Identifier == supportedTemplate.Identifier && temp.Version == supportedTemplate.Version; });
                                bool isEthernetIpTemplate = ethernetIpDeviceTemplates.Any((temp) => { return temp.Identifier == supportedTemplate.Identifier && temp.Version == supportedTemplate.Version; });
                                if (isModbusTemplate || isEthernetIpTemplate)
                                {
                                    domainRoot.Create((TopologyFolder folder) =>
                                    {
                                        DeviceIoRootEntity deviceIoRootEntity = null;
                                        // When a template appears in both families, the Modbus
                                        // branch is taken.
                                        if (isModbusTemplate)
                                        {
                                            deviceIoRootEntity = ModbusRootEntity.Create(deviceInfo.Name, supportedTemplate.Identifier,
                                                                                                        Data.Externalization.Value.Format(supportedTemplate.Version));
                                        }
                                        else
                                        {
                                            deviceIoRootEntity = EthernetIpDeviceRootEntity.Create(deviceInfo.Name, supportedTemplate.Identifier,
                                                                                                                    Data.Externalization.Value.Format(supportedTemplate.Version));
                                        }

                                        if (deviceIoRootEntity != null)
                                        {
                                            // Parameters are set on the first equipment of the new
                                            // root entity, cast to BaseDeviceIo.
                                            BaseDeviceIo deviceInstance = deviceIoRootEntity.Equipments[0] as BaseDeviceIo;
                                            // A failure while setting parameters or connecting is
                                            // only printed. The entity is still returned to
                                            // Create, so the device exists with just the
                                            // parameters set before the failure.
                                            try
                                            {
                                                deviceInstance.ConfigureInstanceParameter("$Description", deviceInfo.Description);
                                                deviceInstance.ConfigureInstanceParameter("IPAddress", deviceInfo.IPAddress);
                                                deviceInstance.ConfigureInstanceParameter("SubnetMask", deviceInfo.Subnet);
                                                // UnitId is null when its CSV cell was blank, and
                                                // then this command leaves ID alone.
                                                if (!string.IsNullOrWhiteSpace(deviceInfo.UnitId))
                                                {
                                                    deviceInstance.ConfigureInstanceParameter("ID", deviceInfo.UnitId);
                                                }
                                                if (ethernetNetwork != null)
                                                {
                                                    ethernetNetwork.CreatePhysicalConnection(deviceInstance.BuiltInCommunicationSockets[0]);
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                base.WriteColorLine("Orange", e.Message);
                                            }
                                        }

                                        return deviceIoRootEntity;
                                    });
                                }
                            }
                        }

                        // Complete is set only after every row has been handled. An exception that
                        // escapes the loop leaves it unset when the record is disposed.
                        record.Complete = true;
                    }
                }
            }

            // Returns false whether or not any devices were created.
            return false;
        }

        private List<DeviceInformation> GetDeviceInformationFromCsvFile(string csvFilePath)
        {
            List<DeviceInformation> deviceListHolder = new List<DeviceInformation>();
            using (StreamReader csvFileHolder = new StreamReader(csvFilePath))
            {
                // Skips the header line, which ValidateDeviceCsvFile has already checked.
                csvFileHolder.ReadLine();
                string line;
                // Reading stops at the first empty line or at the end of the file, so rows after a
                // blank line are never read.
                while (!string.IsNullOrEmpty(line = csvFileHolder.ReadLine()))
                {
                    // Every comma splits, with no quoting, so a comma inside a field gives more
                    // than seven fields.
                    string[] deviceInformation = line.Split(',').Select(x => x.Trim()).ToArray();
                    bool validFlag = true;
                    // A row must have exactly seven fields. Fewer or more gets the mandatory-field
                    // message.
                    if (deviceInformation != null && deviceInformation.Length == 7)
                    {
                        // Name, template, IP address and network are required. Description, subnet
                        // and unit id may be blank.
                        if (string.IsNullOrEmpty(deviceInformation[0]) || string.IsNullOrEmpty(deviceInformation[2]) ||
                            string.IsNullOrEmpty(deviceInformation[3]) || string.IsNullOrEmpty(deviceInformation[5]))
                        {
                            this.WriteColorLine("Orange", "Device name, template name, IP Address and ethernet network are mandatory field");
                            validFlag = false;
                        }

                        // All checks run for a row, so one bad row can print several messages
                        // before it is dropped.
                        if (!string.IsNullOrEmpty(deviceInformation[3]) && ConfigureDeviceHelper.IsValidIpAddress(deviceInformation[3]) == false)
                        {
                            this.WriteColorLine("Orange", string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid IP Address", deviceInformation[3]));
                            validFlag = false;
                        }

                        if (!string.IsNullOrEmpty(deviceInformation[4]) && ConfigureDeviceHelper.IsValidSubnetMask(deviceInformation[4]) == false)
                        {
                            this.WriteColorLine("Orange", string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid subnet mask", deviceInformation[4]));
                            validFlag = false;
                        }
                    }
                    else
                    {
                        this.WriteColorLine("Orange", "Device name, template name, IP Address and ethernet network are mandatory field");
                        validFlag = false;
                    }

                    if (validFlag)
                    {
                        deviceListHolder.Add(new DeviceInformation()
                        {
                            Name = deviceInformation[0],
                            Description = deviceInformation[1],
                            Type = deviceInformation[2],
                            IPAddress = deviceInformation[3],
                            Subnet = (string.IsNullOrEmpty(deviceInformation[4]) ? null : deviceInformation[4]),
                            EthernetNetwork = deviceInformation[5],
                            UnitId = (string.IsNullOrEmpty(deviceInformation[6]) ? null : deviceInformation[6])
                        });
                    }
                }
            }

            return deviceListHolder;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. The extension must be exactly ".csv",
        /// and the match is case-sensitive, so ".CSV" is rejected. The file must then exist, and
        /// finally its header is checked. An IOException while the header is read is reported as
        /// "File In Use".
        /// </summary>
        private bool ValidatePathAndTemplate(string fullpath)
        {
            bool result = true;
            if (!System.IO.Path.HasExtension(fullpath) || System.IO.Path.GetExtension(fullpath) != ".csv")
            {
                this.WriteColorLine("Orange", "Invalid file");
                result = false;
            }
            else if (!System.IO.File.Exists(fullpath))
            {
                this.WriteColorLine("Orange", string.Format("File Not Found", System.IO.Path.GetFullPath(fullpath)));
                result = false;
            }
            else
            {
                try
                {
                    result = this.ValidateDeviceCsvFile(fullpath);
                }
                catch (IOException)
                {
                    this.WriteColorLine("Orange", "File In Use");
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Header names must match Instance, Description, Template, IPAddress, Subnet,
        /// EthernetNetwork and UnitId in that order, with exact case and no trimming. Extra columns
        /// after UnitId pass this check, but data rows must still have exactly seven fields. An
        /// empty file yields one empty header name and fails.
        /// </summary>
        private bool ValidateDeviceCsvFile(string csvFilePath)
        {
            bool result = true;
            using (StreamReader csvFileHolder = new StreamReader(csvFilePath))
            {
                string headerLine = csvFileHolder.ReadLine();
                string[] deviceCsvHeader = (headerLine ?? string.Empty).Split(',');

                // The length test comes first, so indexing the seven names cannot go out of range.
                if (deviceCsvHeader.Length < 7 || !(deviceCsvHeader[0].Equals("Instance") && deviceCsvHeader[1].Equals("Description") && deviceCsvHeader[2].Equals("Template")
                    && deviceCsvHeader[3].Equals("IPAddress") && deviceCsvHeader[4].Equals("Subnet") && deviceCsvHeader[5].Equals("EthernetNetwork")
                    && deviceCsvHeader[6].Equals("UnitId")))
                {
                    this.WriteColorLine("Orange", "Invalid file");
                    result = false;
                }
            }

            return result;
        }

        public override ICompletion GetCompletion(IList<string> currents)
        {
            // For the second token, completion only shows a prompt asking for the path.
            if (currents.Count == 2)
            {
                return new CompletionList(new List<string> { "Enter csv file path:" });
            }
            return base.GetCompletion(currents);
        }

        public override Prerequisite Condition
        {
            get
            {
                return Prerequisite.InProject;
            }
        }

        public override string GroupName
        {
            get { return "Topology"; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Create bulk device");
        }
    }

    /// <summary>
    /// Plain holder for one parsed CSV row, in column order. Subnet and UnitId are null when their
    /// cells were blank.
    /// </summary>
    public class DeviceInformation
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public string IPAddress { get; set; }
        public string Subnet { get; set; }
        public string EthernetNetwork { get; set; }
        public string UnitId { get; set; }
    }
}
