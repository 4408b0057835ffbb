using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// Starts renaming its target (an item that can be renamed); work areas give it their
    /// metadata for their own item types.
    /// </summary>
    public class RenameCommand : StaticTargetCommand
    {
        public override Result Execute()
        {
            ((IRenamable)this.Target).Rename();
            return new Result() { IsSuccess = true };
        }
    }
}
