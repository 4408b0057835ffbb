using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Constraint
{
    /// <summary>
    /// ToolIdentity constraint is to get a particular tool.
    /// </summary>
    public class ToolIdentity : IConstraint
    {
        private const string SERVERNAME = "localhost";
        private const int ONCLIENT = 0;
        private const int AVAILONCLIENT = 10;
        private const int ONSERVER = 30;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolIdentity"/> class.
        /// </summary>
        /// <param name="toolId">The identifiant of the theorical tool.</param>
        public ToolIdentity(string toolId)
        {
            this.ToolId = toolId;
        }

        /// <summary>
        /// Gets the identifiant of the theorical tool.
        /// </summary>
        /// <value>The tool identifier.</value>
        public string ToolId { get; private set; }

        /// <summary>
        /// Calculates a resistance for a specified resource.
        /// The lower resistance is for available slot on client machine.
        /// The second is for server-side available slot or VM.
        /// The last is for busy tool slot on server machine.
        /// </summary>
        public int CalculateResistance(Resource resource)
        {
            ToolSlot toolSlot = resource as ToolSlot;
            int result = int.MaxValue;
            if (toolSlot != null)
            {
                if (toolSlot.ToolInfo.ToolId != this.ToolId)
                {
                    // Looking for a tool with a specific toolId and this tool is not implemented by the current slot
                    result = int.MaxValue;
                }
                else
                {
                    // The slot is not from the client nor the server
                    string client = UiConstraint.CallerClient;
                    if (!toolSlot.SameComputer(SERVERNAME) &&
                        !toolSlot.SameComputer(client))
                    {
                        result = int.MaxValue;
                    }

                    // The slot is available on host agent and in used by the client
                    var hostAgent = toolSlot.HostAgent;
                    // With a host agent present, a slot on the client or the server
                    // gets its resistance from the host agent.
                    if (hostAgent != null &&
                        (toolSlot.SameComputer(SERVERNAME) || toolSlot.SameComputer(client)))
                    {
                        result = CalculateResistanceBasedonHostAgent(toolSlot, client, hostAgent);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Calculates the resistance based on host agent.
        /// </summary>
        /// <param name="toolSlot">The tool slot.</param>
        /// <param name="client">The client.</param>
        /// <param name="hostAgent">The host agent.</param>
        /// <returns>An integer result.</returns>
        private static int CalculateResistanceBasedonHostAgent(ToolSlot toolSlot, string client, JaldeMex.ProcessExpert.VmEssentials.Services.IHostAgent hostAgent)
        {
            int result;
            if (toolSlot.SameComputer(client) && hostAgent.IsVmStarted(toolSlot.VmIndex))
            {
                result = ONCLIENT;
            }
            else if (toolSlot.SameComputer(client) && !hostAgent.IsVmStarted(toolSlot.VmIndex))
            {
                result = AVAILONCLIENT;
            }
            else
            {
                result = ONSERVER;
            }

            return result;
        }

        /// <summary>
        /// Applies the configuration to a resource.
        /// </summary>
        /// <param name="resource">The resource.</param>
        public void ApplyTo(Resource resource)
        {
        }

        /// <summary>
        /// Removes config on a resource.
        /// </summary>
        /// <param name="resource">The resource.</param>
        public void Release(Resource resource)
        {
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>A readable text.</value>
        public string Description
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, @"All the available slots for {0} are in use. Please try again later.", ToolId);
            }
        }
    }
}
