namespace JaldeMex.ProcessExpert.Templatization.Source.Transient
{
	using Core;
	using Queries;
	using Resources;
	using System.Runtime.Serialization;

	/// <summary>
	/// Transient class that represents the information for a ConfiguredGroup element
	/// </summary>
	[DataContract( Name = "ConfiguredElementGroupInformation", Namespace = "JaldeMex.ProcessExpert.Templatization.Source.Transient" )]
	public class ConfiguredElementGroupInformation : BaseConfiguredElementInformation
	{
	}
}
