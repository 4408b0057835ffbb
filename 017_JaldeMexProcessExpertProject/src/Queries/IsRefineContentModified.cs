using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This is the query to check if the HMI needs to be regenerated.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class IsRefineContentModified : QueryInfo
    {
        /// <summary>
        /// This is the method to check if the HMI needs to be regenerated.
        /// </summary>
        /// <returns>True if refine is required otherwise false</returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            // Target must implement IRefinable, otherwise the cast throws InvalidCastException.
            return ((IRefinable)Target).IsRefineContentModified();
        }
    }
}
