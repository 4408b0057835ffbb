using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// The base template and locations as the save/get result.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class SaveTemplateResult
  {
    /// <summary>
    /// The base template save/get result.
    /// </summary>
    [DataMember]
    public BaseTemplate BaseTemplate { get; private set; }

    /// <summary>
    /// A list of groups, where the base template is used.
    /// </summary>
    [DataMember]
    public List<Group> Locations { get; private set; }

    /// <summary>
    /// Constructor for SaveResult.
    /// </summary>
    /// <param name="baseTemplate">A template base class as parameter.</param>
    /// <param name="locations">A list of locations, where the template was used.</param>
    public SaveTemplateResult(BaseTemplate baseTemplate, List<Group> locations)
    {
      // The properties have private setters, so this constructor is the only place where both
      // values are set in code. Locations may be null if the caller passes null.
      BaseTemplate = baseTemplate;
      Locations = locations;
    }
  }
}
