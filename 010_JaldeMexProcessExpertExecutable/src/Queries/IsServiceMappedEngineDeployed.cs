/*
 * Asks the target executable whether its service-mapped engine is already deployed. The answer
 * becomes the success flag and the reported details become the failure reason.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Executable.Queries
{
  /// <summary>
  /// Query identifies whether the Service Mapped Engine is deployed already.
  /// </summary>
  /// <see cref="Executable"/>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class IsServiceMappedEngineDeployed : QueryInfo
  {
    #region Public Methods

    public override Result Execute()
    {
      var isDeployed = ((Executable)Target).IsDeployedAlready(out var reportDetails);
      // The status is Completed either way. A false IsSuccess means not deployed, and
      // ReasonForFailure carries the details even when the flag is true.
      return new Result
      {
        ExecutionStatus = ExecutionStatus.Completed,
        IsSuccess = isDeployed,
        ReasonForFailure = reportDetails
      };
    }

    #endregion
  }
}
