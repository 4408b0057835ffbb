/*
 * Holds application-size license usage, meaning the instances counted as in use and the most
 * allowed, alongside the category fields inherited from LicenseDetails.
 */
using NLog;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public class ApplicationLicenseDetails : LicenseDetails
    {
        public int CurrentInstanceCount { get; set; }
        public int MaximumInstanceCount { get; set; }

        public ApplicationLicenseDetails(int currentInstanceCount, int maximumInstanceLimit)
        {
            CurrentInstanceCount=currentInstanceCount;
            MaximumInstanceCount=maximumInstanceLimit;
        }
    }
}
