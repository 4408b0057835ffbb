using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This is a Query to fetch root instances of all the applications in HDCS Library
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetApplicationRoot : QueryInfo
    {
        /// <summary>
        /// This is a method to execute the Query
        /// </summary>
        /// <returns>Result object containing the Application root instances</returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            // This returns the shared singleton root and does not load a new copy for each query.
            var applicationRoot = ApplicationRoot.Instance;

            return new ResultObject<ApplicationRoot> { IsSuccess = true, Result = applicationRoot };
        }
    }
}
