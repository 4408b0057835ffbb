/*
 * Persisted, externalizable entity contract for topology report data: an XML Catalog, a loader,
 * and per-entity lookups for controllers, station nodes, PRM devices, Ethernet networks, device
 * IOs and STB islands.
 */
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    [DataInterface]
    [Persistible]
    public interface ITopologyReportData : IEntity, IExternalizable
    {
        XElement Catalog { get; set; }

        void LoadTopologyReportData();

        TopologyEntityRecord GetController(long id, string database);

        /// <summary>
        /// Every lookup pairs a numeric id with a database name; controllers and STB islands each
        /// have both a record getter and a separate getter that returns a single report string.
        /// </summary>
        string GetControllerReport(long id, string database);
        
        StationNodeRecord GetStationNode(long id, string database);
        
        TopologyEntityRecord GetPRMDevice(long id, string database);

        EthernetNetworkRecord GetEthernetNetwork(long id, string database);

        DeviceIORecord GetDeviceIO(long id, string database);

        TopologyEntityRecord GetSTBIsland(long id, string database);

        string GetSTBIslandReport(long id, string database);
    }
}
