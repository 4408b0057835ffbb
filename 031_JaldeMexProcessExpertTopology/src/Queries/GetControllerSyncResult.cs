using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
  /// <summary>
  /// Returns GetControllerSyncResult.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
  public class GetControllerSyncResult
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GetControllerSyncResult" /> class.
    /// </summary>
    public GetControllerSyncResult()
    {
      // The list is created here so callers can add to it without a null check.
      ProjectsRequireUpdate = new List<string>();
    }
    /// <summary>
    /// Gets or sets the projects require update.
    /// </summary>
    /// <value>A list of project  require update.</value>
    [DataMember]
    public List<string> ProjectsRequireUpdate { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is controller sync.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is controller sync; otherwise, <c>false</c>.
    /// </value>
    [DataMember]
    public bool IsControllerSync { get; set; }
  }
}
