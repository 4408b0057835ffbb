/*
 * Sends DataAccessSuspendedFault faults to ClientExceptionHandler.HandleFault by registering a
 * handler in WellKnownFaultHandlers, keyed on that exact fault type.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ExceptionHandler;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    public static class DataAccessSuspendedFaultHandler
    {
        [ClientStartupTask]
        public static void SubscribeEntityNotFoundException()
        {
            // If this fault type already has a handler, the call adds nothing, so the first
            // registration wins.
            WellKnownFaultHandlers.AddFaultHandler(typeof(DataAccessSuspendedFault), fault => HandleFault(fault));
        }

        public static void HandleFault(ServerInternalFault fault)
        {
            ClientExceptionHandler.HandleFault(fault);
        }
    }
}
