using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    /// <summary>
    /// Get Report template
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Queries")]
    public class GetReportTemplate : QueryInfo
    {
        /// <summary>
        /// Performs the actual legwork of the query.
        /// </summary>
        /// <returns>
        /// ResultObject with the report template.
        /// </returns>
        public override Result Execute()
        {
            // Target must be a PeSystem; any other target throws when Namespace is read.
            var system = this.Target as PeSystem;
            return new ResultObject<ReportTemplate> { IsSuccess = true, Result = Helper.GetReportTemplate(system.Namespace) };
        }
    }
}
