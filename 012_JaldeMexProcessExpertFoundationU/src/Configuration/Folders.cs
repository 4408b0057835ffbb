using System;
using System.IO;
using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert.FoundationUtils.Service
{
}

namespace JaldeMex.ProcessExpert.FoundationUtils.Configuration
{
    /// <summary>
    /// The folders where the program keeps its data: per user, shared by all users of the machine,
    /// and for temporary files.
    /// </summary>
    public static class Folders
    {
        public static string ApplicationData => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaldeMex", BrandingResourceMapper.ProductNameForAppData ?? string.Empty);

        public static string CommonApplicationData => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JaldeMex", BrandingResourceMapper.ProductNameForAppData ?? string.Empty);

        public static string Temporary => Path.GetTempPath();
    }
}
