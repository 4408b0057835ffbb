using System;
using System.Collections.Generic;
using System.Diagnostics;
using JaldeMex.ProcessExpert.ExceptionHandler;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>
    /// Sets up well known fault handler functions.  These functions, based on the type of
    /// fault, are called to retrieve the associated message and display to the user.
    /// 
    /// The faults all contain a <see cref="ServerInternalFault.StackTrace"/> which
    /// is logged by the <see cref="ClientExceptionHandler.HandleFault"/> and <see cref="MessageObjectHandler.HandleFaultMessageObject"/> methods.
    /// </summary>
    public static class WellKnownFaultHandlers
    {
        /// <summary>
        /// Stores the handler for the fault type
        /// </summary>
        private static readonly Dictionary<Type, Action<ServerInternalFault>> Handlers = new Dictionary<Type, Action<ServerInternalFault>>();

        /// <summary>
        /// Adds a hardcoded fault handler using known strings
        /// </summary>
        /// <param name="typeOfFault">The type of the fault</param>
        /// <param name="handler">The handler.</param>
        public static void AddFaultHandler(Type typeOfFault, Action<ServerInternalFault> handler)
        {
            lock (Handlers)
            {
                // The first registration for a type wins; later ones are silently ignored.
                if (!Handlers.ContainsKey(typeOfFault))
                {
                    Handlers.Add(typeOfFault, handler);
                }
            }
        }

        /// <summary>
        /// Determines if a well-known message can be handled given the typeof the fault message
        /// </summary>
        /// <param name="typeOfFault">The type of the fault</param>
        /// <returns>
        /// True if a handler is registered for the fault type, otherwise false
        /// </returns>
        public static bool CanHandleFault(Type typeOfFault)
        {
            lock (Handlers)
            {
                return Handlers.ContainsKey(typeOfFault);
            }
        }

        /// <summary>
        /// Handles the known fault message by displaying the appropriate message
        /// </summary>
        /// <param name="fault">The fault.</param>
        public static void HandleFault(ServerInternalFault fault)
        {
            lock (Handlers)
            {
                // Matches the exact runtime type only, not base types. An unregistered type throws
                // KeyNotFoundException, so check CanHandleFault first.
                var handler = Handlers[fault.GetType()];
                if (handler != null)
                {
                    // Runs while the lock is held, so a handler must not register handlers from
                    // another thread and wait for that thread.
                    handler(fault);
                }
            }
        }
    }
}
