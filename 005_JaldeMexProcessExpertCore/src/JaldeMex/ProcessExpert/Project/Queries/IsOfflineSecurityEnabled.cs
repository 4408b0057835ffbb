using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using ResultValue = JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.ResultValue<bool>;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Query to determine if the offline security is enabled
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class IsOfflineSecurityEnabled : QueryInfo
    {
        /// <summary>
        /// Executes query
        /// </summary>
        /// <returns>Result of Query</returns>
        public override Result Execute()
        {
            // The flag comes from OfflinePasswordHelper on each call, so the result reflects the
            // setting at execution time; IsSuccess is always true and the answer is carried in
            // Result.
            return new ResultValue { IsSuccess = true, Result = OfflinePasswordHelper.IsOfflineSecuritySettingEnabled()};
        }
    }
}
