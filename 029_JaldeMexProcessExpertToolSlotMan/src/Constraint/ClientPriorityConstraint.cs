using System;
using System.Net;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Constraint
{
    /// <summary>
    /// ClientPriorityConstraint constraint is to prioritize the tool slot based on client.
    /// </summary>
    public class ClientPriorityConstraint : IConstraint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientPriorityConstraint"/> class.
        /// </summary>
        public ClientPriorityConstraint()
        {
            this.UiNeeded = true;
        }

        /// <summary>
        /// Gets a value indicating whether the client wants to work with User Interface.
        /// </summary>
        public bool UiNeeded { get; private set; }

    /// <summary>
    /// Resistance scale: 0 means a slot the client can use, 90 a slot it cannot use, int.MaxValue
    /// excludes a slot that is local-only and on another machine, or a resource that is not a
    /// ToolSlot.
    /// </summary>
    public int CalculateResistance(Resource resource)
    {
      // Cast to obtain the tool slot object.
      ToolSlot toolSlot = resource as ToolSlot;
      int result = int.MaxValue;
      if (toolSlot != null)
      {
        /* If the tool slot is not created on client machine, then it return max
        value so that specific slot will not be considered for reservation. For 
        example, if a request comes from localhost and there is a tool available on 
        remote machine then max value is returned so that specific tool slot would 
        not be considered for current reservation request.
        */
        string client = CallerClient;
        if ((!toolSlot.VmInfo.RemoteUsage) && (!toolSlot.SameComputer(client)))
        {
          result = int.MaxValue;
        }

        /* When target slot is usable by the client, result is set to zero 
         implying that target slot has first priority for reservation. */
        else if (toolSlot.UsableByClient(client))
        {
          result = 0;
        }

        /* Target slot is not usable by the client: it gets a low priority */
      else if (!toolSlot.UsableByClient(client))
        {
        result = 90;
        }
      }

      return result;
    }

        /// <summary>
        ///  Sets user using that tool and UI needed for that tool.
        /// </summary>
        /// <param name="resource">Resource on which client constraint has to be applied.</param>
        public void ApplyTo(Resource resource)
        {
            ToolSlot ts = resource as ToolSlot;
            if (ts != null)
            {
                // Records the caller on the slot so UsableByClient and later releases see who
                // holds it.
                ts.ClientUsing   = CallerClient;
                ts.WithUserInterface = this.UiNeeded;
            }
        }

        /// <summary>
        /// This method releases resource for client.
        /// </summary>
        /// <param name="resource">Resource is released from this client.</param>
        public void Release(Resource resource)
        {
            ToolSlot ts = resource as ToolSlot;
            if (ts != null)
            {
                ts.ClientUsing   = null;
                ts.WithUserInterface = false;
            }
        }

        /// <summary>
        /// Gets Details of constraint.
        /// </summary>
        /// <value>Description of constraint.</value>
        public string Description
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets client name.
        /// </summary>
        public static string CallerClient
        {
            get
            {
				// Read on the calling thread; Current belongs to the request context.
				SvcExecutionContext sec = SvcExecutionContext.Current;

                // Each time the code store the client in a local variable because this code is executed in
                // background thread. SvcExecutionContext.Current is tied to context in thread's TLS and is
                // not available anymore.
                string callerMachineNameLocal = sec.Info == null ? "localhost" : sec.Info.ClientMachineName;
                string localMachineName = Dns.GetHostName();
                // The server's own host name and an empty name both collapse to "localhost", so
                // slots on the server are compared by that one name.
                return string.Equals(callerMachineNameLocal, localMachineName, StringComparison.Ordinal) ||
                    string.IsNullOrEmpty(callerMachineNameLocal) ? "localhost" : callerMachineNameLocal;
            }
        }
    }
}
