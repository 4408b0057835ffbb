namespace JaldeMex.ProcessExpert.Project
{
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

	/// <summary>
	/// Defines save and refine fault.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
	public class SaveRefineFault : ServerInternalFault
	{
	}
}
