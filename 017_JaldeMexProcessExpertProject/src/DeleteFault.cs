namespace JaldeMex.ProcessExpert.Project
{
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

	/// <summary>
	/// This fault class used for delete scenario.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
	public class DeleteFault : ServerInternalFault
	{
	}
}
