namespace JaldeMex.ProcessExpert.Project
{
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

	/// <summary>
	/// This fault class is used for bulk Export/Import scenario
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
	public class ExportImportFault : ServerInternalFault
	{
	}
}
