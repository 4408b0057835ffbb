/*
 * Asks for the root to be fetched or created, adding no data members to Command<Root>.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="GetOrCreateRoot", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class GetOrCreateRoot : Command<Root>
	{
		#region Properties
		#endregion
    }
}
