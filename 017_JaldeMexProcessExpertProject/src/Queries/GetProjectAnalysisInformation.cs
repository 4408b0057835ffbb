/*
 * Reports whether analysis is enabled on the project by reading IsEnableAnalysis from the query's
 * Target, cast to Project, and returning that value as the IsSuccess flag of a plain Result.
 */
namespace JaldeMex.ProcessExpert.Project.Queries
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

    /// <summary>
    /// GetProjectAnalysisInformaion
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
         Justification = "OK")]
    public class GetProjectAnalysisInformation : QueryInfo
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>Returns the result</returns>
        public override Result Execute()
        {
            var result = false;
            // Target must be a Project or the cast throws InvalidCastException; the initial false
            // is always overwritten here.
            result = ((Project)this.Target).IsEnableAnalysis;
            return new Result
            {
                IsSuccess = result
            };
        }
    }
}
