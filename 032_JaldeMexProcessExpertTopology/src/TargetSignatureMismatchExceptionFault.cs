/*
 * ServerInternalFault subtype adding an Operation string held in a private field and serialized as
 * Operation; any value, null included, is stored unchanged.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "TargetSignatureMismatchExceptionFault", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class TargetSignatureMismatchExceptionFault : JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts.ServerInternalFault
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
