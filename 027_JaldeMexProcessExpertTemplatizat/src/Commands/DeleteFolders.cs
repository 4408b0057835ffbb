/*
 * Asks to delete folders through MultitargetCommand, adding no data members, so its targets come
 * from that base type.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="DeleteFolders", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class DeleteFolders : MultitargetCommand
	{
		#region Properties
		#endregion
    }
}
