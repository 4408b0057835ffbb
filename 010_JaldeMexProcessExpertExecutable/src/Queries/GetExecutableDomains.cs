using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Executable.Queries
{
  /// <summary>
  /// Query to get all the executable domain.
  /// </summary>
  /// <see cref="Executable"/>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class GetExecutableDomains : QueryInfo
  {
    #region Public Methods

    /// <summary>
    /// Retrieve all the domains for executables.
    /// </summary>
    /// <returns>The list of executable domains.</returns>
    public override Result Execute()
    {
      // One entry per distinct domain over every stored executable, not only those in one project.
      return new ResultObject<IList<string>> { IsSuccess = true, Result = AllExecutableDomain() };
    }

    /// <summary>
    /// Query to get all the executable domain.
    /// </summary>
    /// <returns>The list of executable domains.</returns>
    public static IList<string> AllExecutableDomain()
    {
      // Each domain appears once; order follows first appearance in the stored executables.
      return SvcExecutionContext.Current.DataProvider.All<Executable>().Select(executable => executable.ExecutionDomain).Distinct().ToList();
    }

    #endregion  
  }

  /// <summary>
  /// Query to get the persistent executable group from the specified project.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Queries")]
  public class GetExecutableGroup : QueryInfo
  {
    /// <summary>
    /// Gets or sets the Target Project to break out by group
    /// </summary>
    [DataMember]
    public Project.Project TargetProject { get; set; }

    /// <summary>
    /// Execute the GetExecutableGroup query.
    /// </summary>
    /// <returns>The result message containing the resulting group object.</returns>
    public override Result Execute()
    {
      // Creates the group if the project has none, so running this query can add data.
      return new ResultObject<ExecutableGroup> { Result = DomainRoot.Instance.GetOrCreateGroup(TargetProject), IsSuccess = true };
    }
  }
}
