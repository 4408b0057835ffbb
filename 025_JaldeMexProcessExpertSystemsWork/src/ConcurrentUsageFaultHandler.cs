using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.SystemsWorkArea
{
    /// <summary>
    /// Fault Handler For Concurrent Usage Fault
    /// </summary>
    public static class ConcurrentUsageFaultHandler
    {
        /// <summary>
        /// This method Handles the Client Startup Task For The Concurrent Usage Fault
        /// thrown when a user tries to Modify, Export , Nameplate change or change Drag&Drop icon
        /// when a system is already in use.
        /// </summary>
        [ClientStartupTask]
        public static void SubscribeConcurrentUsageException()
        {
            // Registered at client startup so every ConcurrentUsageFault goes through HandleFault
            // below.
            WellKnownFaultHandlers.AddFaultHandler((typeof (ConcurrentUsageFault)), HandleFault);
        }

        /// <summary>
        /// Gets the ResultObject Having the Name of the system on which the operation cannot be performed
        /// </summary>
        /// <param name="fault">The ResultObject which has the Name of the concurrenty used
        /// System property with it.</param>
       public static void HandleFault(ServerInternalFault fault)
       {
            // Other fault types are passed on unchanged to the common handler.
            var concurrentUsageFault = fault as ConcurrentUsageFault;
            if (concurrentUsageFault != null)
            {
		        // With no lock details the fault keeps its own message; otherwise the message is
		        // replaced by the locked system's name so the shown error names it.
		        if(concurrentUsageFault.EntityLockDetails != null)
		        {
        	        concurrentUsageFault.Message = concurrentUsageFault.EntityLockDetails.SystemName;
        	    } 
                ClientExceptionHandler.HandleFault(concurrentUsageFault);
            }
            else
                ClientExceptionHandler.HandleFault(fault);

       }
    }
}
