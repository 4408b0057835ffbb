using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    public static partial class RequestMessageEntityLoadFaultHandler
    {
        /// <summary>
        /// An object the request carried could not be loaded on the server: the user is told through the
        /// client's exception handler.
        /// </summary>
        public static void HandleFault(ServerInternalFault fault)
        {
            ClientExceptionHandler.HandleFault(fault);
        }
    }
}
