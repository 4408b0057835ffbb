/*
 * Query returning the first Interface with the given Identifier whose State is Approved, or null
 * when none is approved.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Gets the latest version of the interface
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetLatestInterface : Query<Interface>
    {
        [DataMember]
        public string Identifier { get; set; }
        public override Interface Handle()
        {
            // The identifier goes in as a bound parameter; the approval filter runs in memory and
            // no ordering is applied, so the first approved row the provider yields is returned.
            return SvcExecutionContext.Current.DataProvider.Where<Interface>("Identifier = ?", Identifier).FirstOrDefault(t => t.State == StateType.Approved);
        }
    }
}
