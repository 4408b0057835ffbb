/*
 * Feedback data pairing a confirmation flag with a list of selected container information. Both
 * are serialized data members, and neither has validation or a default value beyond the language
 * default.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Commands.Feedbacks
{
  /// <summary>
  /// Collects selection information about containers
  /// </summary>
  [DataContract(Name = "ContainerSelectionInformation", Namespace = "JaldeMex.ProcessExpert.Project.Commands.Feedbacks")]
  public class ContainerSelectionInformation
  {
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

    /// <summary>
    /// Stays null until assigned or deserialized, so callers reading SelectedContainerInformation
    /// must handle a null list as well as an empty one.
    /// </summary>
    private List<ContainerInformation> _selectedcontainerinformation;
    [DataMember(Name = "SelectedContainerInformation")]
    public List<ContainerInformation> SelectedContainerInformation
    {
      get
      {
        return _selectedcontainerinformation;
      }
      set
      {
        _selectedcontainerinformation = value;
      }
    }
  }
}
