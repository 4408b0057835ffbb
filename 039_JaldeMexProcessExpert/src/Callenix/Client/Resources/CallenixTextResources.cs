namespace JaldeMex.ProcessExpert.Callenix.Client.Resources
{
    using System.Resources;
    using JaldeMex.ProcessExpert.Vjc.Client.Resources;

    /// <summary>
    /// The texts of the controller extension's views: the same texts as the supervision
    /// extension's, read from its resources.
    /// </summary>
    public static class CallenixTextResources
    {
        public static string IODevice
        {
            get { return Get("IODevice"); }
        }

        public static string LegacyPortDisplayName
        {
            get { return Get("LegacyPortDisplayName"); }
        }

        public static string OPCUAEmbeeded
        {
            get { return Get("OPCUAEmbeeded"); }
        }

        public static string OPCUAProtocol
        {
            get { return Get("OPCUAProtocol"); }
        }

        public static string Port
        {
            get { return Get("Port"); }
        }

        public static string ReportServer
        {
            get { return Get("ReportServer"); }
        }

        public static string SwLegacyPort
        {
            get { return Get("SwLegacyPort"); }
        }

        private static string Get(string name)
        {
            ResourceManager manager = VjcTextResources.ResourceManager;
            return manager.GetString(name, VjcTextResources.Culture);
        }
    }
}
