/*
 * Server exception that carries a ready-made ServerInternalFault. The base message is empty, and
 * GenerateFault returns the stored fault unchanged.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    public class CommandException : ServerException
    {
        private readonly ServerInternalFault exception;

        public CommandException(ServerInternalFault exception)
            : base(string.Empty)
        {
            this.exception = exception;
        }

        public override ServerInternalFault GenerateFault()
        {
            return this.exception;
        }
    }
}
