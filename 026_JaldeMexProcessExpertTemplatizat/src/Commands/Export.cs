using System.Runtime.Serialization;
using System.Xml.Linq;

using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization.Transient;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Export command.
  /// Do not put this command in an undo group!
  /// Note: To prevent that the MVC undo stack will be emptied, this command has the skip undo attribute.
  /// The ChangeTracker still works fine.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Export.")]
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  [SkipUndo]
  public class Export : Command<string>
  {
    /// <summary>
    /// Export execute as a long operation.
    /// </summary>
    protected override bool LongOperation => true;

    /// <summary>
    /// Notification for export.
    /// </summary>
    protected override TransientNotification Notification =>
      new TransientNotification("Export", Helper.Format(Target != null ? (Group)Target : Root.Instance), "Export", "Folder");

    /// <summary>
    /// The catalog to export.
    /// </summary>
    [DataMember]
    public XElement Catalog { get; set; }

    /// <summary>
    /// Handle the command.
    /// </summary>
    /// <returns>The export file name.</returns>
    public override string Handle()
    {
      // The returned string is the name of the export file. Because ModifyAggregate is overridden
      // empty, no aggregate is marked as modified by an export.
      return Domain.Export(Catalog);
    }

    /// <summary>
    /// The default is that the root aggregate will be modified. This method allows
    /// to change the aggregate to be modified.
    /// </summary>
    protected override void ModifyAggregate()
    {
    }
  }
}
