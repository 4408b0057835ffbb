using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// The base template as the get result.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class GetTemplateResult
  {
    /// <summary>
    /// The base template get result.
    /// </summary>
    [DataMember]
    public BaseTemplate BaseTemplate { get; private set; }

    /// <summary>
    /// Constructor for GetTemplateResult.
    /// </summary>
    public GetTemplateResult()
    {
    }

    /// <summary>
    /// Constructor for GetTemplateResult.
    /// </summary>
    /// <param name="baseTemplate">The base template as the get result.</param>
    public GetTemplateResult(BaseTemplate baseTemplate)
    {
      // The parameterless constructor leaves BaseTemplate null, so consumers of an empty result
      // must allow for a null template.
      BaseTemplate = baseTemplate;
    }
  }
}
