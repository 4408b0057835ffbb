using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
  /// <summary>
  /// The type of a project.
  /// </summary>
  [DataContract(Name = "ProjectType", Namespace = "JaldeMex.ProcessExpert.Project")]
  public enum ProjectType
  {
    /// <summary>
    /// Implicit values: ControlProject is 0, so it is the default.
    /// </summary>
    [EnumMember]
    ControlProject,

    [EnumMember]
    SupervisionProject
  }
}
