using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    public static partial class EntityNotFoundFaultHandler
    {
        /// <summary>
        /// An object the client showed is gone from the server: the user is told through the
        /// client's exception handler.
        /// </summary>
        public static void HandleFault(ServerInternalFault fault)
        {
            ClientExceptionHandler.HandleFault(fault);
        }
    }
}
