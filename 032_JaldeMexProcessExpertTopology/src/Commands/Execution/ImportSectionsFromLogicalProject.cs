/*
 * Static-target command whose only payload is an execution service, declared under the Execution
 * contract namespace rather than the parent Commands one.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
    [DataContract(Name = "ImportSectionsFromLogicalProject", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
    public class ImportSectionsFromLogicalProject : StaticTargetCommand
    {
		private IExecutionService _executionservice;

		/// <summary>
		/// The member has an interface type, so the serializer needs the concrete implementation as
		/// a known type.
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
