/*
 * Defines a serializable command that creates an AlarmServer under a Cluster, relying on
 * CreateTransientBase for creation and only setting its display name.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create alarm command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateAlarmServer : CreateTransientBase<Cluster, AlarmServer>
    {
        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            DisplayName = "Create Alarm Server";
        }
    }
}
