// Where the licence server of a feature runs: none is reachable here, so no address is given.
namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    public static class LicenseServerAddress
    {
        public static string GetFlmIpaddress(this Licensing.ILicenseManager licenseManager, string featureName, string featureVersion)
        {
            return string.Empty;
        }
    }
}
