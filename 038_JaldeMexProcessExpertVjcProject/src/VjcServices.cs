using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Project.Helper;

    /// <summary>
    /// Represents the Vijeo Citect Services
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class VjcServices : TransientBase<Cluster>, IGeneratable
    {
        /// <summary>
        /// Gets the entity's (Full) Path for display or manipulation external to the database.
        /// </summary>
        public string EntityFullPath
        {
            get
            {
                return this.RealObject.EntityFullPath + "\\Services";
            }
        }

        /// <summary>
        /// Gets the entity's entity type
        /// </summary>
        public string EntityType
        {
            get
            {
                return "Services";
            }
        }

        /// <summary>
        /// Gets or sets the identifier for this item
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Determines whether this instance can Generate for the specified object reason.
        /// </summary>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns>The result of the CanGenerate method</returns>
        public bool CanGenerate(out string cannotReason)
        {
            var reason = string.Empty;
            var realObj = this.RealObject;
            var result = (realObj.IsModified
                          || realObj.Services.OfType<VjcService>().Any(service => service.IsModified)
                          || realObj.IoServices.OfType<VjcService>().Any(service => service.CanGenerate(out reason)));

            cannotReason = reason;
            return result;
        }

        /// <summary>
        /// Generates this instance using the specified is only generate.
        /// </summary>
        /// <param name="isOnlyGenerate">if set to <c>true</c> [is only generate].</param>
        /// <returns>The result of the operation</returns>
        public GenerationResult Generate(bool isOnlyGenerate = true)
        {
            var cl = this.RealObject;
            cl.Parent.Generated.LockForModification(cl.Identifier);
            cl.Parent.LockForModification(cl.Identifier);
            cl.LockForModification(cl.Identifier);
            var updates = new VjcBulkUpdate(parent: cl.Parent);
            this.Generate(updates);
            updates.ApplyChanges();
            return updates.GenerationResult;
        }

        /// <summary>
        /// Generates the specified update table.
        /// </summary>
        /// <param name="updates">The Bulk update Package</param>
        internal void Generate(VjcBulkUpdate updates)
        {
            // Numbering starts at 1 and advances once per service and I/O service across every
            // cluster of the project, so the first service gets NETADDR1 and the fifth gets
            // NETADDR5, whether or not each one is regenerated.
            var cdCounter = 1; /* Counter to generate the NetAddress*/
            var proj = this.RealObject.Parent;

            // Start the ip addess at 127.0.0.1
            var address = IPAddress.Loopback;
            // Once any service is written, every later service in project order is rewritten too.
            // Their name and address slots are fixed by position, so the rows that follow must be
            // rewritten to keep the sequence intact.
            var isAddressModified = false;
            
            foreach (var cluster in
                proj.Clusters)
            {
                var services = cluster.Services.OfType<VjcService>();
                foreach (var service in services)
                {
                    var netAddress = "NETADDR" + cdCounter.ToString();
                    // An unmodified service that comes before any change keeps its existing
                    // record. It still consumes an address and a counter value, so later slots do
                    // not shift.
                    if (service.IsModified || isAddressModified)
                    {
                        service.IpAddress = address.ToString();
                        service.Generate(updates, netAddress);
                        // A client gets an address and a counter slot, but no netaddr record.
                        // Skipping it here also skips the summary result and does not set
                        // isAddressModified, because continue bypasses the rest of the loop body.
                        if (service is Client)
                        {
                            address = IncrementIp(address);
                            cdCounter++;
                            continue;
                        }

                        AddNetworkAddress(updates, netAddress, address.ToString(), service);
                        isAddressModified = true;
                        
                    }

                    // This runs for every unchanged service too, so the slot assignment depends
                    // only on the position in the loop.
                    address = IncrementIp(address);
                    cdCounter++;
                    if (service.Parent.Parent.GenerationSummaryInformation != null)
                    {
                        service.Parent.Parent.GenerationSummaryInformation.AddResult(GenerateResult.Successful);
                    }
                }

                foreach (var ioService in cluster.IoServices.OfType<VjcService>())
                {
                    var netAddress = "NETADDR" + cdCounter;
                    string tempDummy;
                    // I/O services decide with CanGenerate rather than IsModified, and they are
                    // forced to modified so that their own Generate writes them.
                    if (ioService.CanGenerate(out tempDummy) || isAddressModified)
                    {
                        ioService.IsModified = true;
                        ioService.IpAddress = address.ToString();
                        ioService.Generate(updates, netAddress);
                        if (ioService.Parent.Parent.GenerationSummaryInformation != null)
                        {
                            ioService.Parent.Parent.GenerationSummaryInformation.AddResult(GenerateResult.Successful);
                        }

                        AddNetworkAddress(updates, netAddress, address.ToString(), ioService);
                        isAddressModified = true;
                    }

                    address = IncrementIp(address);
                    cdCounter++;
                }

                // The count covers all services of the cluster, including clients and ones that
                // were not regenerated.
                var servicesCounter = (cluster.Services.Count + cluster.IoServices.Count).ToString(CultureInfo.InvariantCulture) + " Services";
                GenerateNotifier.SubRecord(this.EntityFullPath, this.GetType().Name, servicesCounter);
            }
        }

        /// <summary>
        /// Increments the IP addrss given ny one.
        /// </summary>
        /// <param name="address">The IP address to increment</param>
        /// <returns>The incremented IP</returns>
        public static IPAddress IncrementIp(IPAddress address)
        {
            // This assumes a four-byte IPv4 address. Indexes 0 to 3 would not fit an IPv6 address,
            // which has 16 bytes.
            var addressBytes = address.GetAddressBytes();
            addressBytes[3] = (byte)(addressBytes[3] + 1);
            if (addressBytes[3] == 0)
            {
                addressBytes[2] = (byte)(addressBytes[2] + 1);
                if (addressBytes[2] == 0)
                {
                    addressBytes[1] = (byte)(addressBytes[1] + 1);
                    if (addressBytes[1] == 0)
                    {
                        addressBytes[0] = (byte)(addressBytes[0] + 1);
                    }
                }
            }

            return new IPAddress(addressBytes);
        }

        /// <summary>
        /// Adds the network address.
        /// </summary>
        /// <param name="updates">The Bulk update Package</param>
        /// <param name="netName">Name of the net.</param>
        /// <param name="ipaddress">The ipaddress.</param>
        /// <param name="service">The service.</param>
        private static void AddNetworkAddress(VjcBulkUpdate updates, string netName, string ipaddress, VjcService service)
        {
            UpdateTable updateTable = updates.GetUpdateTable("netaddr");
            // Any existing row for this service is deleted first, so the row added below replaces
            // it instead of duplicating it.
            updateTable.DeleteRecords.Add(service.Key.ToString(CultureInfo.InvariantCulture));
            // Within one update package a service gets at most one row. A second call for the same
            // key keeps the first name and address.
            var existingRule =
                updateTable.UpdateRecords.Where(x => x.ContainsKey("SOCOID") && x["SOCOID"] == service.Key.ToString()).FirstOrDefault();

            if (existingRule == null)
            {
                var record = new Dictionary<string, string>
                               {
                                   { "NAME", netName },
                                   { "Address", ipaddress },
                                   { "SOCOID", service.Key.ToString(CultureInfo.InvariantCulture) }
                               };

                updateTable.UpdateRecords.Add(record);
            }
        }
        
        /// <summary>
        /// Deletes the Network records.
        /// </summary>
        /// <param name="updates">The updates.</param>
        private static void DeleteNetworkRecords(VjcBulkUpdate updates)
        {
            var updateTable = updates.GetUpdateTable("netaddr");
            var netFileInfo = updates.Content.GetFile("netaddr.DBF");
            var project = new Tools.VjcProject(netFileInfo.DirectoryName, ProjectState.Project);
            // Only rows that carry SOCOID are queued for deletion. A null listing deletes nothing.
            var records = project.ListRecords(updateTable.TableName, false);
            if (records != null)
            {
                foreach (var record in records.Where(s => s.ContainsKey("SOCOID")))
                {
                    var key = record["SOCOID"];
                    updateTable.DeleteRecords.Add(key);
                }
            }
        }
        #region Automatic Assignment

        /// <summary>
        /// The method checks for enabled the auto assignment for the Vjc Service 
        /// </summary>
        /// <returns>Is Autoassignment true/false</returns>
        public bool CheckForAutoAssignment()
        {
            return false;
        }

        /// <summary>
        /// set is autoassignment flag to vjcproject.
        /// </summary>
        /// <param name="IsAutoAssignment">is auto assignment value</param>
        public void PropagateAutoAssignmentToParent(bool IsAutoAssignment)
        {
        }

        #endregion
    }
}
