/*
 * Record of one IP address conflict on a catalog item, carrying an address, a path and a network
 * as strings set by the constructor.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    public class CatalogItemIpConflict
    {
        public string Address { get; set; }
        public string Path { get; set; }
        public string Network { get; set; }

        public CatalogItemIpConflict(string address, string path, string network)
        {
            Address = address;
            Path = path;
            Network = network;
        }
    }
}
