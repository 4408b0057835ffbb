/*
 * A data contract that derives from Generic.BaseTemplateTypesProvider, not from a command, and
 * adds no members.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	/// <summary>
	/// The base type is written fully qualified because the Generic namespace is not imported here.
	/// </summary>
	[DataContract(Name="PlatformTemplateProvider", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class PlatformTemplateProvider : JaldeMex.ProcessExpert.Templatization.Commands.Generic.BaseTemplateTypesProvider
	{
		#region Properties
		#endregion
    }
}
