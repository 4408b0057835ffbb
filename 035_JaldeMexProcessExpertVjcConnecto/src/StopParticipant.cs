/*
 * Stops the tool connector on request and returns a plain result whose HasSucceeded is whatever
 * StopConnector reports, with no content or behavior change.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Runtime.Serialization;
    using ProcessExpert.VmEssentials.Commands;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class StopParticipant : ToolCommandBase
    {

        /// <summary>
        /// Execute this command.
        /// </summary>
        protected override ToolCommandResultBase Execute()
        {
            bool hasSucceeded = this.Connector.StopConnector();
            return new ToolCommandResultBase { HasSucceeded = hasSucceeded };
        }
    }
}
