/*
 * Static-target command that carries an execution context and a connection IP address. Unlike
 * RefineOnline, it holds an ExecutionContext object rather than an execution service interface.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "Synchronize", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class Synchronize : StaticTargetCommand
    {
        private ExecutionContext _executioncontext;

        /// <summary>
        /// Null when absent from the payload, since deserialization does not construct it.
        /// </summary>
        [DataMember(Name = "ExecutionContext")]
        public ExecutionContext ExecutionContext
        {
            get { return _executioncontext; }
            set { _executioncontext = value; }
        }

        private string _connectionipaddress;

        /// <summary>
        /// String with no format check; null when omitted.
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
