using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    public partial class EditWorkSpace
    {
        /// <summary>
        /// The client opens the workspace editor; the server has nothing to change.
        /// </summary>
        public override Result Execute()
        {
            return new Result { IsSuccess = true };
        }
    }
}
