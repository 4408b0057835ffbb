/*
 * Asks for a binding to be deleted; it declares no data members, so only its contract name and
 * Command's members travel.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="DeleteBinding", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class DeleteBinding : Command
	{
		#region Properties
		#endregion
    }
}
