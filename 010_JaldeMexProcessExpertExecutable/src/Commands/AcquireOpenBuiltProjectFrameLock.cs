using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
  /// <summary>
  /// Command to lock a document for writing if it is currently opened in build state.
  /// If not, the command silently returns nothing
  /// The main purpose of this command is to retrieve the current version of
  /// the document and acquire a write view lock on it.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
  public class AcquireOpenBuiltProjectFrameLock : StaticTargetCommand
  {
    #region Public Properties

    /// <summary>
    /// Passed to AcquireViewLock to state why the lock is held.
    /// </summary>
    [DataMember]
    public string Purpose { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Target must implement IRefinable or the cast throws; success is returned whenever no
    /// exception occurs.
    /// </summary>
    public override Result Execute()
    {
      ((IRefinable)Target).AcquireViewLock(Purpose);

      return new Result { IsSuccess = true };
    }

    /// <summary>
    /// Always true, so checking is left to AcquireViewLock.
    /// </summary>
    public override bool CanExecute()
    {
      return true;
    }

    public override void Initialize()
    {
      /* Nothing to do here */
    }

    #endregion
  }
}
