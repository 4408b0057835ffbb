/*
 * Builds MEF catalogs. GetCatalog returns a cached DirectoryCatalog per folder, and
 * AssemblyCatalogs wraps each assembly from AssemblyHelper.Assemblies in a new AggregateCatalog.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public class CatalogProvider
    {
        private static readonly Dictionary<string, DirectoryCatalog> CatalogCache =
            new Dictionary<string, DirectoryCatalog>();

        public static DirectoryCatalog GetCatalog(string path)
        {
            // Locking the shared cache makes the check-then-add sequence atomic across threads.
            lock (CatalogCache)
            {
                if (CatalogCache.ContainsKey(path))
                    return CatalogCache[path];

                var fullPath = Path.GetFullPath(path);
                // Entries are stored only under the full path, so "plugins" and its absolute form
                // map to the same catalog.
                if (CatalogCache.ContainsKey(fullPath))
                    return CatalogCache[fullPath];

                var catalog = new DirectoryCatalog(fullPath);
                CatalogCache.Add(fullPath, catalog);
                return catalog;
            }
        }

        public static AggregateCatalog AssemblyCatalogs
        {
            get
            {
                // A new aggregate is built on every get, so it reflects the assemblies loaded at
                // that moment.
                var retVal = new AggregateCatalog();
                foreach (var asm in AssemblyHelper.Assemblies)
                {
                    retVal.Catalogs.Add(new AssemblyCatalog(asm));
                }
                return retVal;
            }
        }
    }
}
