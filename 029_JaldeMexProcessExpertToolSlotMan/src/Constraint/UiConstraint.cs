using System;
using System.Net;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Constraint
{
    /// <summary>
    /// UiConstraint constraint is to prioritize the tool slot that does not start with UI first.
    /// </summary>
    public class UiConstraint : IConstraint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UiConstraint"/> class.
        /// </summary>
        /// <param name="uiNeeded">if set to <c>true</c> UI Constraint is set.</param>
        public UiConstraint(bool uiNeeded)
        {
            this.UiNeeded = uiNeeded;
        }

        /// <summary>
        /// Gets a value indicating whether the client wants to work with User Interface.
        /// </summary>
        public bool UiNeeded { get; private set; }

        /// <summary>
        /// User Interface Constraint to Calculate the resistance.
        /// </summary>
        /// <param name="resource">Resource on which user Interface constraint has to be applied.</param>
        public int CalculateResistance(Resource resource)
        {
            ToolSlot ts = resource as ToolSlot;
            int result = int.MaxValue;
            if (ts != null)
            {
                // Tool Slot belongs to the Remote Machine or to the machine where this manager is running
                string sClient = CallerClient;
                if ((!ts.VmInfo.RemoteUsage) && (!ts.SameComputer(sClient)))
                {
                    result = int.MaxValue;
                }
                else if (this.UiNeeded && !ts.UsableByClient(sClient))
                {
                    result = int.MaxValue;
                }
                else if (!ts.SameComputer(sClient))
                {
                    if (this.UiNeeded)
                    {
                        result = int.MaxValue;
                    }
                    else
                    {
                        // A remote slot without UI scores 20, behind local slots at 0.
                        result = 20;
                    }

                    // Case of Local slot but for WTS session different to this one !
                }
                else if (this.UiNeeded && ts.SameComputer("localhost") &&
                         SvcExecutionContext.Current.Info != null &&
                         ts.TerminalSessionId != SvcExecutionContext.Current.Info.Session.TerminalSessionId)
                {
                    result = int.MaxValue;
                }
                else
                {
                    result = 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Applies this instance.
        /// </summary>
        /// <param name="resource">Resource on which user Interface constraint has to be applied.</param>
        public void ApplyTo(Resource resource)
        {
            ToolSlot ts = resource as ToolSlot;
            if (ts != null)
            {
                ts.ClientUsing = CallerClient;
                ts.WithUserInterface = this.UiNeeded;
            }
        }

        /// <summary>
        /// This method releases resource for client..
        /// </summary>
        /// <param name="resource">Resource on which user Interface constraint has to be applied.</param>
        public void Release(Resource resource)
        {
            ToolSlot ts = resource as ToolSlot;
            if (ts != null)
            {
                ts.ClientUsing = null;
                ts.WithUserInterface = false;
            }
        }

        /// <summary>
        /// Gets details of constraint.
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
                SvcExecutionContext sec = SvcExecutionContext.Current;

                // Sometimes the execution context info is null, if reservation is started and execution context.info is  null
                if (sec.Info == null)
                {
                    // Background reservations can run without context info; they are treated as
                    // local callers.
                    return "localhost";
                }

                string localMachineName = Dns.GetHostName();
                string callerMachineName = SvcExecutionContext.Current.Info.ClientMachineName;
                return string.Equals(callerMachineName, localMachineName, StringComparison.Ordinal) ||
                       string.IsNullOrEmpty(callerMachineName) ? "localhost" : callerMachineName;
            }
        }
    }
}
