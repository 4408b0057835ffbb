using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.Templatization.Source.Commands;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Update the element.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class UpdateElement : Command<ExpectedObjectsResult>
  {
    #region Command Interface

    /// <summary>
    /// The reference to the element.
    /// </summary>
    [DataMember]
    public BaseTemplate Reference { get; set; }
    /// <summary>
    /// The role type of the element.
    /// </summary>
    [DataMember]
    public RoleType RoleType { get; set; }

    /// <summary>
    /// The targets of the multiple selected elements.
    /// </summary>
    [DataMember]
    public List<object> AllTargets { get; set; }

    /// <summary>
    /// Dafault value for IsAutoDeferred property.
    /// </summary>
    [DataMember]
    public bool IsAutoDeferred { get; set; }

    /// <summary>
    /// Determine that the element can be executed.
    /// </summary>
    /// <returns>Return true if the element can be executed.</returns>
    public override bool CanExecute()
    {
      // Only the single Target is checked, even when AllTargets holds a multiple selection that
      // Handle will update.
      return ((BaseTemplate)Aggregate).CanUpdateElement(Target, Reference, RoleType);
    }

    /// <summary>
    /// Handle update template for element.
    /// </summary>
    /// <returns>The ExpectedObjectsResult.</returns>
    public override ExpectedObjectsResult Handle()
    {
      // A non-empty AllTargets takes priority and Target is then ignored. A null or empty list
      // falls back to the single Target.
      if (AllTargets != null && AllTargets.Any())
      {
        return UpdateTemplateHelper.UpdateTemplateForElements(Aggregate, AllTargets, Reference, RoleType, IsAutoDeferred);

      }
      else
      {
        // The single-element path is used both for a null AllTargets and for an empty one.
        return UpdateTemplateHelper.UpdateTemplateForElement(Aggregate, Target, Reference, RoleType, IsAutoDeferred);
      }
    }
    #endregion
  }
}
