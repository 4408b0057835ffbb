/*
 * Asks the target, used as a buildable object, whether auto-assignment confirmation is needed and
 * passes the answer back as the result's success flag.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Executable.Queries
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
  public class GetAutoAssignmentConfirmationFromExecutable : QueryInfo
  {
    #region Public methods

    public override Result Execute()
    {
      // The cast throws InvalidCastException when Target does not implement IBuildable.
      var isAutoAssignmentConfirmationRequired = ((IBuildable)Target).CheckForAutoAssignment();
      // IsSuccess holds the check's boolean, so false is an answer, not a failed query.
      return new Result { IsSuccess = isAutoAssignmentConfirmationRequired };
    }

    #endregion
  }
}
