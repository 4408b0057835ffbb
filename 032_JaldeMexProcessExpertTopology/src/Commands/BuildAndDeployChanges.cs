/*
 * Serializable static-target command that carries an execution service and engine information.
 * Only the two DataMember properties are written to the wire; the private fields are reached
 * through them and are not serialized directly.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.Topology.Commands.Notifications;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "BuildAndDeployChanges", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class BuildAndDeployChanges: StaticTargetCommand
    {
        private IExecutionService _executionservice;

        /// <summary>
        /// The member is declared as an interface, so the serializer must be given the concrete
        /// type behind it as a known type, or serialization fails.
        /// </summary>
        [DataMember(Name = "ExecutionService")]
        public IExecutionService ExecutionService
        {
            get { return _executionservice; }
            set { _executionservice = value; }
        }

        private EngineInformation _engineinformation;

        [DataMember(Name = "EngineInformation")]
        public EngineInformation EngineInformation
        {
            get { return _engineinformation; }
            set { _engineinformation = value; }
        }

        /// <summary>
        /// The override has an empty body and adds no setup of its own.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
