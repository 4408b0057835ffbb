/*
 * Query returning the exposed path, with identifier, of a deferred port's target. Target must be a
 * DeferredPort.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    public class GetDeferredPortPath : Query<string>
    {
        public override string Handle()
        {
            return Include.GetExposedPathWithIdentifier(((DeferredPort)Target).Target);
        }
    }
}
