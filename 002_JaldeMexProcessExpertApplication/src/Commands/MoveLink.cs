using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// MoveLink  command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class MoveLink : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Checks whether the command can be execute or not.
        /// </summary>
        /// <returns> always true</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Executes the cation corresponding to the command.
        /// </summary>
        /// <returns>Returns the result</returns>
        public override Result Execute()
        {
            // A direct cast: any other argument type throws here, because CanExecute always
            // returns true.
            MoveLinkArgs args = (MoveLinkArgs)this.Arguments;
            Instantiation.Domain.ModifyInterfaceLinkDestination(args.Link, args.DestinationInstance, args.DestinationInterface);
            // The returned Result keeps its default IsSuccess; it is not set here.
            return new Result();
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
