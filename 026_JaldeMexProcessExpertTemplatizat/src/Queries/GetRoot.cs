using System.Runtime.Serialization;
using System.Security.Permissions;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Retrieves the root.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetRoot : Query<Root>
    {
        /// <summary>
        /// Retrieves the root.
        /// </summary>
        /// <returns>Root instance.</returns>
        public override Root Handle()
        {
            return Root.Instance;
        }
    }
}
