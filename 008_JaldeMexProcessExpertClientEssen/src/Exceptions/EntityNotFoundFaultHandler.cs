/*
 * Registers this class's HandleFault in WellKnownFaultHandlers for EntityNotFoundFault.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ExceptionHandler;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    public static partial class EntityNotFoundFaultHandler
    {
        [ClientStartupTask]
        public static void SubscribeEntityNotFoundException()
        {
            // Handlers are looked up by the exact runtime type, so fault types derived from
            // EntityNotFoundFault do not reach this handler.
            WellKnownFaultHandlers.AddFaultHandler(typeof(EntityNotFoundFault), fault => HandleFault(fault));
        }
    }
}
