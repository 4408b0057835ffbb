/*
 * Checkout request whose ExecutionType picks the extension's local action; only the server-start
 * and instance-count cases read InstanceCount.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public class CheckoutApplicationFeatureDescription : CheckoutFeatureDescription
    {
        public int InstanceCount { get; set; }

        public CheckoutType ExecutionType { get; set; }
    }
}
