// Stand-in for the installer's product registration library (ProductManagement), written from its
// callers: it tells which product edition the installation registered. Here the installation
// registers it as the appSetting "RegisteredProduct" of the program's config file; none gives null.
using System.Configuration;

namespace ProductManagement
{
    public static class ProductInfoProvider
    {
        public static string GetProductName()
        {
            return ConfigurationManager.AppSettings["RegisteredProduct"];
        }
    }
}
