/*
 * A static-target command with arguments that does no work itself. It can always execute,
 * Initialize sets nothing, and Execute only returns a successful Result.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Performance;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OpenWork", Justification = "Supression is OK here")]
    public class OpenWorkFrame : StaticTargetCommandWithArgs
    {
        #region Public methods

        /// <summary>
        /// No state or target is checked, so this command is never disabled.
        /// </summary>
        public override bool CanExecute()
        {            
            return true;
        }

        public override Result Execute()
        {
            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        {
        }

        #endregion
    }
}
