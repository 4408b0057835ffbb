/*
 * Command for folder targets that asks the target folder to create a folder parameter and returns
 * it, wrapped in a successful result object.
 */
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Instantiation.Commands
{
  [CommandBinding(typeof(IFolder), CommandTriggers.All, CommandInvokingEnvironments.PanelContext)]
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands")]
  public class CreateFolderParameter : StaticTargetCommand
  {
    public override Result Execute()
    {
      // The cast throws InvalidCastException if Target is not an IFolder.
      var folderParameter = ((IFolder)Target).CreateFolderParameter();
      return new ResultObject<FolderParameter> { Result = folderParameter, IsSuccess = true};
    }

    public override bool CanExecute()
    {
      return true;
    }

    public override void Initialize()
    {
      // With the invariant culture the label becomes "Create FolderParameter", taken from the type
      // name.
      DisplayName = string.Format(CultureInfo.InvariantCulture, "Create {0}", typeof(FolderParameter).Name); 
    }
  }
}
