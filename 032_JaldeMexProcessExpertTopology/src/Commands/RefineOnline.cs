/*
 * Static-target command that carries an execution service and a connection IP address string.
 * Synchronize uses the same ConnectionIpAddress wire name alongside an execution context.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "RefineOnline", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class RefineOnline : StaticTargetCommand
    {
        private IExecutionService _executionservice;

        /// <summary>
        /// The member has an interface type, so the concrete service must be a known type for the
        /// serializer.
        /// </summary>
        [DataMember(Name = "ExecutionService")]
        public IExecutionService ExecutionService
        {
            get { return _executionservice; }
            set { _executionservice = value; }
        }

        private string _connectionipaddress;

        /// <summary>
        /// The address is kept as a string; it is not parsed or checked here.
        /// </summary>
        [DataMember(Name = "ConnectionIpAddress")]
        public string ConnectionIpAddress
        {
            get { return _connectionipaddress; }
            set { _connectionipaddress = value; }
        }

        public override void Initialize()
        {
        }
    }
}
