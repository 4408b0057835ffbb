/*
 * Serializable static-target command whose only payload is an execution service. Its wire name and
 * namespace are fixed by the attribute, so renaming the class leaves them unchanged.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CloseWrapWindowForRefineOnline", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CloseWrapWindowForRefineOnline : StaticTargetCommand
    {
        private IExecutionService _executionservice;

        /// <summary>
        /// The member has an interface type, so the concrete service type must be a known type for
        /// the serializer.
        /// </summary>
        [DataMember(Name = "ExecutionService")]
        public IExecutionService ExecutionService
        {
            get { return _executionservice; }
            set { _executionservice = value; }
        }

        public override void Initialize()
        {
        }
    }
}
