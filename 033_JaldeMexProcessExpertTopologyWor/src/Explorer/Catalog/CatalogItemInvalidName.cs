/*
 * Holds one message saying why a catalog item's name or action is invalid.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    public class CatalogItemInvalidName
    {
        public string Message { get; set; }

        public CatalogItemInvalidName(string message)
        {
            Message = message;
        }
    }
}
