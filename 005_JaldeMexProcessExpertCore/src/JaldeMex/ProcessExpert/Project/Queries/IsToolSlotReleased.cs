using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Query to determine if the tool slot is released
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class IsToolSlotReleased : QueryInfo
    {
        /// <summary>
        /// The identity of slot
        /// </summary>
        [DataMember]
        public string toolSlotIdentity{ get; set; }

        /// <summary>
        /// Executes query
        /// </summary>
        /// <returns>Result of Query</returns>
        public override Result Execute()
        {
            // The answer is carried only in IsSuccess: true when the resource provider reports the
            // slot identity as released, false otherwise, so a false result here does not mean the
            // query failed to run.
            if(SvcExecutionContext.Current.ResourceProvider.IsToolSlotReleased(toolSlotIdentity))
            {
                return new Result{IsSuccess = true};
            }

            return new Result{IsSuccess = false};   
        }
    }
}
