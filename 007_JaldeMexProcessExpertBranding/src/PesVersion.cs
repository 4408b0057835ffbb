using System;
using System.Globalization;
using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert
{
    /// <summary>
    /// The product's version: the version of this assembly, which the build sets for the whole
    /// product (4.7, the "04.70" of the registry keys).
    /// </summary>
    public static class PesVersion
    {
        public static Version AssemblyVersion()
        {
            return typeof(PesVersion).Assembly.GetName().Version;
        }

        /// <summary>
        /// The product's name and version, as the logs and the about boxes show them.
        /// </summary>
        public static string GetApplicationString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", BrandingResourceMapper.ProductName, AssemblyVersion());
        }
    }
}
