using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// KnownType lets ExecutionContext pass where this base is declared.
    /// </summary>
    [KnownType(typeof(ExecutionContext))]
	public abstract partial class DeploymentExecutionContextBase {}

}
