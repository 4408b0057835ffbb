/*
 * Registers this class's HandleFault in WellKnownFaultHandlers for RequestMessageEntityLoadFault.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ExceptionHandler;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    public static partial class RequestMessageEntityLoadFaultHandler
    {
        [ClientStartupTask]
        public static void SubscribeEntityLoadException()
        {
            // If a handler is already registered for this fault type, this one is dropped, and
            // lookups match only the exact runtime type.
            WellKnownFaultHandlers.AddFaultHandler(typeof(RequestMessageEntityLoadFault), fault => HandleFault(fault));
        }
    }
}
