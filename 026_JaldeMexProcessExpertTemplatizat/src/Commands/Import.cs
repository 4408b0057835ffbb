using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization.Transient;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Import command.
  /// Do not put this command in an undo group!
  /// Note: To prevent that the MVC undo stack will be emptied, this command has the skip undo attribute.
  /// The ChangeTracker still works fine.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Import.")]
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  [SkipUndo]
  public class Import : Command
  {
    #region Command Interface

    /// <summary>
    /// Notification for import.
    /// </summary>
    protected override TransientNotification Notification =>
      new TransientNotification("Import", Helper.Format(Target != null ? (Group)Target : Root.Instance), "Import", "Folder");

    /// <summary>
    /// Import execute as a long operation.
    /// </summary>
    protected override bool LongOperation => true;

    /// <summary>
    /// File name to import.
    /// </summary>
    [DataMember]
    public string ImportFile { get; set; }


    /// <summary>
    /// Indicate if this import come from server dashboard.
    /// </summary>
    [DataMember]
    public bool FromServerDashboard { get; set; }

    /// <summary>
    /// Do we delete the import file at the end of the import?
    /// </summary>
    public bool KeepFileInMemory { get; set; }

    /// <summary>
    /// Handle the command.
    /// </summary>
    public override void Handle()
    {
      // KeepFileInMemory is not a data member, so it keeps its default of false after
      // deserialization and the file is then handed over for deletion. Only a caller that sets it
      // in process can keep the file.
      Domain.Import(ImportFile, !KeepFileInMemory, FromServerDashboard);
    }
    #endregion
  }
}
