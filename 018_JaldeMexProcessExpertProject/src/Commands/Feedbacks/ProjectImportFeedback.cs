/*
 * A feedback request for project import that adds a serializable list of error strings to whatever
 * FeedbackRequest carries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands.Feedbacks
{
  [DataContract(Name = "ProjectImportFeedback", Namespace = "JaldeMex.ProcessExpert.Project.Commands.Feedbacks")]
  public class ProjectImportFeedback : FeedbackRequest
  {
    /// <summary>
    /// Null until set, so an empty list and a missing list are distinct states for readers.
    /// </summary>
    private List<string> _errorlist;
    [DataMember(Name = "ErrorList")]
    public List<string> ErrorList
    {
      get
      {
        return _errorlist;
      }
      set
      {
        _errorlist = value;
      }
    }
  }
}
