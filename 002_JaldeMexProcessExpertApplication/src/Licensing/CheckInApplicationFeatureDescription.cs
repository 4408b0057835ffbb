/*
 * Check-in request; with InstanceCountCheckout set, the extension subtracts InstanceCount locally
 * instead of calling the license server.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public class CheckInApplicationFeatureDescription : CheckInFeatureDescription
    {
        public bool InstanceCountCheckout { get; set; }

        public int InstanceCount { get; set; }
    }
}
