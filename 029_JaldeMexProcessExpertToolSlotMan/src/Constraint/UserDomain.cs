using System;
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Constraint
{
    /// <summary>
    /// UserDomain constraint will be used in process launch to start the VM with the correct credentials.
    /// </summary>
    public class UserDomain : IConstraint
    {
        /// <summary>
        ///  The constraints
        /// </summary>
        private readonly Dictionary<string, string> constraints;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDomain"/> class.
        /// </summary>
        /// <param name="domain">The domain.</param>
        /// <param name="user">The user.</param>
        public UserDomain(string domain, string user)
        {
            // Keys "user" and "domain" are the ones passed to the host agent and read back by
            // Description.
            this.constraints = new Dictionary<string, string>
                                   {
                                       {
                                           "user", user
                                       },
                                       {
                                           "domain", domain
                                       }
                                   };
        }

        /// <summary>
        /// User Domain Constraint to Calculate the resistance.
        /// </summary>
        /// <param name="resource">Toolslot Resource</param>
        /// <returns>Resistance</returns>
        public int CalculateResistance(Resource resource)
        {
            var toolSlot = resource as ToolSlot;

            // Cannot analyse resource other than ToolSlot;
            if (toolSlot == null)
            {
                return Int32.MaxValue;
            }

            // If VM is already started, we have only one user & domain,
            // So, check if we should use this existing VM.
            if (toolSlot.HostAgent.IsVmStarted(toolSlot.VmIndex))
            {
                // Check if this already started VM fits with the required user & domain, otherwise reject the tool.
                if (toolSlot.HostAgent.IsVmMatching(toolSlot.VmIndex, constraints))
                {
                    // A started VM is taken only when its running credentials match; otherwise it
                    // is rejected.
                    return 0;
                }
            }
            else
            {
                // Check if it's possible to start a clone to work with required user & domain
                if (toolSlot.HostAgent.HasCloneMatching(toolSlot.VmIndex, constraints))
                {
                    // A stopped VM that can be cloned for these credentials scores 20, behind a
                    // matching started VM at 0.
                    return 20;
                }
            }

            return Int32.MaxValue;
        }

        /// <summary>
        /// Applies config to the tool slots like it tries to set the user domain constraint.
        /// </summary>
        /// <param name="resource">Toolslot Resource</param>
        public void ApplyTo(Resource resource)
        {
            var toolSlot = resource as ToolSlot;

            // Cannot analyse resource other than ToolSlot;
            if (toolSlot != null)
            {
                // Parameters are written only to a stopped VM; a started one keeps the credentials
                // it runs with.
                if (!toolSlot.HostAgent.IsVmStarted(toolSlot.VmIndex))
                {
                    // If VM is not started, set user & domain. After this, VM is able to start with this toolslot
                    toolSlot.HostAgent.SetVmParameters(toolSlot.VmIndex, constraints);
                }
            }
        }

        /// <summary>
        /// Release the user constraint.
        /// </summary>
        /// <param name="resource">Deallocating the Toolslot Resource</param>
        public void Release(Resource resource)
        {
        }

        /// <summary>
        /// Gets constraint Description.
        /// </summary>
        public string Description
        {
            get
            {
                return string.Format(
                    CultureInfo.InvariantCulture, "The resource must repect this user and domain constraint: {0} {1}",
                    this.constraints["user"], this.constraints["domain"]);
            }
        }
    }
}
