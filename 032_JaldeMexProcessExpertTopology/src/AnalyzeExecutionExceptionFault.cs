/*
 * Serializable fault extending ServerInternalFault with one Operation string, sent as data member
 * Operation; the setter stores any value, null included.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "AnalyzeExecutionExceptionFault", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class AnalyzeExecutionExceptionFault : JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts.ServerInternalFault
	{
		string _operation;

		[DataMember(Name = "Operation")]
		public string Operation
		{
			get { return this._operation; }
			set { this._operation = value; }
		}
	}
}
