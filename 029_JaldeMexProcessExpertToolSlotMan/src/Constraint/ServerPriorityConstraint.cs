namespace JaldeMex.ProcessExpert.ToolSlotManager.Constraint
{
	using System;
	using System.Net;
	using JaldeMex.ProcessExpert.FoundationEssentials;
	using JaldeMex.ProcessExpert.FoundationEssentials.Resources;
	using JaldeMex.ProcessExpert.FoundationEssentials.Services;

	/// <summary>
    /// ServerPriorityConstraint is to prioritize the ToolSlot resources based on server.
    /// </summary>
    public class ServerPriorityConstraint : IConstraint
    {
        /// <summary>
        /// Lower resistance is preferred: 0 reserves the slot, 10 and 30 rank server slots, 40 puts
        /// the slot behind a client VM, 80 leaves it last.
        /// </summary>
        private const int ReservedForToolId = 0;
        private const int ReservedForServer = 30;
        private const int ReservedForServerLessUi = 10;
        private const int BehindClient = 40;
        private const int Available = 80;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerPriorityConstraint"/> class.
        /// </summary>
        /// <param name="serverVmPriority">if set to <c>true</c> [server VM priority].</param>
        public ServerPriorityConstraint(bool serverVmPriority)
        {
			this.ServerVmPriority = serverVmPriority;
        }

		/// <summary>
		/// Result of the specification.
		/// </summary>
		public string Description
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether server VM priority.
		/// </summary>
		public bool ServerVmPriority { get; private set; }

        /// <summary>
        /// Applies the constraint to a resource; nothing to apply.
        /// </summary>
        public void ApplyTo(Resource resource)
        {
			// nothing
        }

		/// <summary>
		/// Calculate the resistance for the Tool Slot.
		/// </summary>
		/// <param name="resource">It will be the Tool Slot.</param>
		/// <returns></returns>
		public int CalculateResistance(Resource resource)
		{
			ToolSlot toolSlot = resource as ToolSlot;
			int result = int.MaxValue;
			if (toolSlot != null)
			{
				/* Tool Slot belongs to the Remote Machine or to the machine where 
				 this manager is running */
				string sClient = this.CallerClient;
				// Only slots that allow remote use, or that sit on the caller's machine, are
				// ranked; all others stay at int.MaxValue, as do slots without a host agent.
				if (toolSlot.VmInfo.RemoteUsage || toolSlot.SameComputer(sClient))
				{
					if (toolSlot.HostAgent != null)
					{
						bool isServerMachine = toolSlot.SameComputer("localhost");
						// A local caller asking for a server-side slot gets it at once.
						if (isServerMachine && "localhost".Equals(sClient))
						{
							result = 0;
						}
						else if (this.ServerVmPriority)
						{
							if (isServerMachine)
							{
								result = this.CalculateResistanceWithServerSlot(toolSlot, sClient);
							}
							else
							{
								result = this.CalculateResistanceWithClientSlot(toolSlot, sClient);
							}
						}
						else
						{
							// Without server VM priority, every reachable slot is equal at 0.
							result = 0;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Logic to Calcualte the toolslot resistance when Server VM preference is set.
		/// </summary>
		/// <param name="toolSlot">Tool Slot</param>
		/// <param name="clientMachineName">Client Machine Name</param>
		/// <returns>Resistance value</returns>
		private int CalculateResistanceWithServerSlot(ToolSlot toolSlot, string clientMachineName)
		{
			bool bClientConnected = false;
			// bClientConnected is filled by the call; both results decide the ranking below.
			bool isClientVmUp = toolSlot.CheckForVmSlotAvailability(clientMachineName, out bClientConnected);
			int returnValue = ReservedForToolId;
			if (isClientVmUp)
			{
				// Get the status of the server based on serverclient.
				bool slotInUse = toolSlot.CheckForSlotUsagewithUiConstraint("localhost", true);

				// Ge the status of the machine started.
				bool isMachineStarted = toolSlot.HostAgent.IsVmStarted(toolSlot.VmIndex);
				// A used but stopped server VM while the client is connected yields 40, so the
				// server slot ranks behind the client's VM.
				if (slotInUse && !isMachineStarted && bClientConnected)
				{
					returnValue = BehindClient;
				}
				else if (isMachineStarted)
				{
					returnValue = CalculateServerSlotResistanceOnServerVmStart(slotInUse, bClientConnected);
				}
				else if (bClientConnected)
				{
					returnValue = ReservedForServer;
				}
				else if (slotInUse)
				{
					returnValue = ReservedForToolId;
				}
				else
				{
					returnValue = ReservedForServerLessUi;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Calculate the resistance for toolslot when server is started.
		/// </summary>
		/// <param name="serverSlotStatus">Server slot Status</param>
		/// <param name="clientstarted">Client VM Flag</param>
		/// <returns>Resistance Value for toolslaot</returns>
		private static int CalculateServerSlotResistanceOnServerVmStart(bool serverSlotStatus, bool clientstarted)
		{
			// Used slot gives 0, otherwise a connected client gives 30, otherwise 10.
			int returnValue;
			if (serverSlotStatus)
			{
				returnValue = ReservedForToolId;
			}
			else if (clientstarted)
			{
				returnValue = ReservedForServer;
			}
			else
			{
				returnValue = ReservedForServerLessUi;
			}

			return returnValue;
		}

		/// <summary>
		/// Logic to Calcualte the toolslot resistance when Client VM preference is set.
		/// </summary>
		/// <param name="toolSlot">Toolslot object</param>
		/// <param name="clientMachineName">Client Machine Name</param>
		/// <returns>Resistance value</returns>
		private int CalculateResistanceWithClientSlot(ToolSlot toolSlot, string clientMachineName)
		{
			bool bClientConnected = false;
			int returnValue = ReservedForToolId;
			bool isClientVmUp = toolSlot.CheckForVmSlotAvailability(clientMachineName, out bClientConnected);
			// The started state is read before the branches and only matters when the client VM is
			// up but not connected.
			bool machineStarted = toolSlot.HostAgent.IsVmStarted(toolSlot.VmIndex);
			bool slotInUse = toolSlot.CheckForSlotUsagewithUiConstraint("localhost", true);
			// When the client VM is not up, the result stays 0.
			if (isClientVmUp)
			{
				if (bClientConnected)
				{
					if (slotInUse)
					{
						returnValue = Available;
					}
					else
					{
						returnValue = ReservedForToolId;
					}
				}
				else
				{
					if (machineStarted)
					{
						returnValue = ReservedForToolId;
					}
					else
					{
						if (slotInUse)
						{
							returnValue = Available;
						}
						else
						{
							returnValue = ReservedForToolId;
						}
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Release the toolslot.
		/// </summary>
		/// <param name="resource">Toolslot resource to toolslotmanager</param>
		public void Release(Resource resource)
		{
			// Release is empty because when reservations are expired it will call this method.
			// Constraint once attached cannot be removed..
		}

		/// <summary>
		/// Gets caller machine name.
		/// </summary>
		private string CallerClient
        {
            get
            {
				string returnValue = "localhost";
				SvcExecutionContext sec = SvcExecutionContext.Current;

                // Each time the code store the client in a local variable because this code is executed in
                // background thread. SvcExecutionContext.Current is tied to context in thread's TLS and is
                // not available anymore.
                if (sec.Info != null)
                {
                    string callerMachineNameLocal = sec.Info.ClientMachineName;
                    string localMachineName = Dns.GetHostName();
                    if (!string.Equals(callerMachineNameLocal, localMachineName, StringComparison.Ordinal) &&
                        !string.IsNullOrEmpty(callerMachineNameLocal))
                    {
                        returnValue = callerMachineNameLocal;
                    }
                }

                return returnValue;
            }
        }
    }
}
