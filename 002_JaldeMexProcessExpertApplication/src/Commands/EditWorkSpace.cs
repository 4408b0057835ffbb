/*
 * Gives the Edit Workspace command its display name, and it is available for every target.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public partial class EditWorkSpace : StaticTargetCommand
    {
        /// <summary>
        /// No condition is checked, so the command is never disabled.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }
        public override void Initialize()
        {
            DisplayName = "Edit Workspace";
        }
    }
}
