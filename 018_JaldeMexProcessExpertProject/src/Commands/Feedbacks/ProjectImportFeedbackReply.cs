/*
 * The reply side of project-import feedback: a FeedbackReply with one serialized Confirmed flag.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands.Feedbacks
{
  [DataContract(Name = "ProjectImportFeedbackReply", Namespace = "JaldeMex.ProcessExpert.Project.Commands.Feedbacks")]
  public class ProjectImportFeedbackReply : FeedbackReply
  {
    /// <summary>
    /// Defaults to false, so a reply that never sets Confirmed reads as false.
    /// </summary>
    private bool _confirmed;
    [DataMember(Name = "Confirmed")]
    public bool Confirmed
    {
      get
      {
        return _confirmed;
      }
      set
      {
        _confirmed = value;
      }
    }
  }
}
