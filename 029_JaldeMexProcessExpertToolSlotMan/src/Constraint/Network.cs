using System;
using System.Globalization;
using System.Net;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Constraint
{
    /// <summary>
    /// Network Constraint to determine, whether a resource or a group of resources can be reachable.
    /// </summary>
    public class Network : IConstraint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Network"/> class.
        /// </summary>
        /// <param name="addressReachable">The address reachable.</param>
        public Network(IPAddress addressReachable)
        {
            this.IpAddressReachable = addressReachable;
        }

        /// <summary>
        /// Gets the ip address reachable.
        /// </summary>
        /// <value>The ip address reachable.</value>
        public IPAddress IpAddressReachable { get; private set; }

        /// <summary>
        /// Network Constraint to Calculate the resistance.
        /// </summary>
        /// <param name="resource">Resource</param>
        /// <returns>Resistance</returns>
        public int CalculateResistance(Resource resource)
        {
            ToolSlot toolSlot = resource as ToolSlot;
            if (toolSlot == null)
            {
                return Int32.MaxValue;
            }

            var hostAgent = toolSlot.HostAgent;
            if (hostAgent == null)
            {
                return Int32.MaxValue;
            }

            if (!hostAgent.CanReach(this.IpAddressReachable))
            {
                return Int32.MaxValue;
            }

            return 0;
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
        /// Gets a string description.
        /// </summary>
        public string Description
        {
            get
            {
                return string.Format(
                    CultureInfo.InvariantCulture, "The resource must be able to reach: {0}", this.IpAddressReachable);
            }
        }
    }
}
