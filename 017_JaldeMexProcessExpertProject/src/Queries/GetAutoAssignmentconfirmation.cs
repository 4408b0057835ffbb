/*
 * Answers a query by casting its Target to IGeneratable, calling CheckForAutoAssignment on it, and
 * returning that boolean as the IsSuccess flag of a plain Result.
 */
namespace JaldeMex.ProcessExpert.Project.Queries
{
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

    using JaldeMex.ProcessExpert.Project.Interfaces;

    /// <summary>
    /// GetAutoAssignmentconfirmation class
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
         Justification = "OK")]
    public class GetAutoAssignmentconfirmation : QueryInfo
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>Returns result of command execution.</returns>
        public override Result Execute()
        {
            // A Target that does not implement IGeneratable makes this cast throw
            // InvalidCastException.
            var result = ((IGeneratable)this.Target).CheckForAutoAssignment();
            // IsSuccess carries the answer itself, so false means the check returned false, not
            // that the query failed.
            return new Result
            {
                IsSuccess = result
            };
        }
    }
}
