using System.Xml.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization.Transient;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Update a template.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class UpdateTemplate : Command
  {
    #region Command Interface
    /// <summary>
    /// Notification for template update.
    /// </summary>
    protected override TransientNotification Notification =>
      new TransientNotification("Update", Helper.Format((BaseTemplate)Target), "Update Template", "Template");

    /// <summary>
    /// Catalog for Template Update
    /// </summary>
    [DataMember]
    public XElement Catalog { get; set; }

    /// <summary>
    /// Check if the AutoDeferred.
    /// </summary>
    [DataMember]
    public bool isAutoDeferred { get; set; }
    #region CanExecute

    /// <summary>
    /// Return true if the base template can be updated.
    /// </summary>
    /// <returns>Return true if the base template can be updated.</returns>
    public override bool CanExecute()
    {
      // The target is cast directly, so a target that is not a BaseTemplate throws an invalid cast
      // here instead of yielding false.
      return Domain.CanUpdateTemplate((BaseTemplate)Target);
    }
    #endregion

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      // The trailing true is always passed, so this command never lets a caller choose that flag.
      // The catalog and the auto-deferred flag come straight from the serialized command.
      Domain.UpdateTemplate((BaseTemplate)Target, Catalog, isAutoDeferred,true);
    }
    #endregion
  }
}
