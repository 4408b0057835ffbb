using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Executable.Source.Feedback;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Executable.Feedback
{
  /// <summary>
  /// Feedback prompting user to import hardware mapping.
  /// </summary>  
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Feedback")]
  public class ImportHardwareMappingFeedback : FeedbackRequest
  {
    public ImportHardwareMappingFeedback()
    {
    }

    public ImportHardwareMappingFeedback(object source)
      : base(source)
    {
    }

    /// <summary>
    /// Gets or sets the list of HardwareMapping.
    /// </summary>
    [DataMember]
    public List<ImportHardwareMappingData> Mappings { get; set; }

    /// <summary>
    /// Identifiers of the mappings that are duplicates, listed apart from Mappings.
    /// </summary>
    [DataMember]
    public List<string> DuplicateMappings { get; set; }
  }

  /// <summary>
  /// Import hardware mapping feedback reply.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Feedback")]   
  public class ImportHardwareMappingFeedbackReply : FeedbackReply
  {
    /// <summary>
    /// The user's answer; true means go on with the import.
    /// </summary>
    [DataMember]
    public bool Result { get; set; }
  }
}
