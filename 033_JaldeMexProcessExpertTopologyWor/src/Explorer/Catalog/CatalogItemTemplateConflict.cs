/*
 * Record of one template conflict on a catalog item, holding an identifier and a version as
 * strings given to the constructor.
 */
using System;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    public class CatalogItemTemplateConflict
    {
        public string Identifier { get; set; }
        public string Version { get; set; } 

        public CatalogItemTemplateConflict(string identifier, string version)
        {
            Identifier = identifier;
            Version = version;
        }
    }
}
