using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Runtime.Serialization;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to get and lock the base template.
  /// Note: To prevent that the MVC undo stack will be emptied, this command has the skip undo attribute.
  /// The ChangeTracker still works fine.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  [SkipUndo]
  public class GetAndLockTemplate : Command<GetTemplateResult>
  {
    /// <summary>
    /// Get the base template by lock it.
    /// </summary>
    [DataMember]
    public bool Edit { get; set; }

    /// <summary>
    /// Handle the command. Get the base template.
    /// </summary>
    /// <returns>The GetResult of the BaseTemplate.</returns>
    public override GetTemplateResult Handle()
    {
      // When Edit is true the template is locked as it is fetched. The as cast passes null on for
      // targets that are not BaseTemplates.
      return Root.GetBaseTemplate(Target as BaseTemplate, Edit);
    }
  }
}
